/*
 * Nudges a background tile slightly upward when it wakes, and for water adds a hider instance
 * centered on the tile.
 */
using UnityEngine;


public class TileBackground : MonoBehaviour
{
	[SerializeField]
	private GameObject prefabBackgroundHiderWater;


	private void Awake()
	{
		transform.position += new Vector3(0, 0.03125f, 0);
	}


	internal void SetAsWater()
	{
		GameObject backgroundHider = Instantiate(prefabBackgroundHiderWater);
        backgroundHider.transform.SetParent(transform);
        backgroundHider.transform.localPosition = Vector3.zero;
	}
}
