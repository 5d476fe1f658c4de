using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
	public class PlaceTargetWithMouse : MonoBehaviour
	{
		public GameObject setTargetOn;
		public float surfaceOffset = 1.5f;                                                                     // we don't want the target to be directly on the surface, but placed away from it.

		// Update is called once per frame
		private void Update ()
		{
			if (Input.GetMouseButtonDown (0))
			{
				// we create a ray, from the camera, going through the mouse's position
				var ray = Camera.main.ScreenPointToRay (Input.mousePosition);

				// we then find out the intersection between that ray and the surfaces around, using a raycast.
				RaycastHit hitInfo;
				// Uses 3D physics, so only 3D colliders can be hit.
				if (Physics.Raycast (ray, out hitInfo))
				{
					// this is where we set the target 
					this.transform.position = hitInfo.point + hitInfo.normal * surfaceOffset;

					if (setTargetOn != null)
					{
						// this tells the receiving object to set its target.
						setTargetOn.SendMessage ("SetTarget", this.transform);
					}
				}
			}
		}
	}
}
