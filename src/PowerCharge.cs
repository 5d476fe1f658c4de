using UnityEngine;
using UnityEngine.UI;

public class PowerCharge : MonoBehaviour
{
    public float Valeur;
    private Image gauge;

    void Start()
    {
        gauge = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        gauge.fillAmount = Valeur;
    }
}
