/*
 * Turns off collisions between physics layers 12 and 14 when the potion starts.
 */
using UnityEngine;

public class Potion : MonoBehaviour
{
    public int Valeur = 50;

    private void Start()
    { 
         int my_layer_albus = 12;
         int my_layer_Spell = 14;
         Physics2D.IgnoreLayerCollision(my_layer_albus, my_layer_Spell);
    }
}
