// Stand-in for NGUI's UICamera, UICursor and NGUITools. There is no screen: the player program
// clicks an object through UICamera.Click, which sends "OnClick" to it as NGUI's camera does on a
// touch, after setting what the scripts read of the touch (currentCamera, lastHit).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The camera that saw the last event, and the hit of the last touch.
	public static Camera currentCamera;
	public static RaycastHit lastHit;

	// Clicks the object: an inactive object or one whose collider is off cannot be touched and is
	// refused (false). Otherwise OnClick goes to the object's scripts.
	public static bool Click (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.collider;
		if (c != null && !c.enabled) return false;

		RaycastHit hit = new RaycastHit();
		hit.collider = c;
		hit.point = go.transform.position;
		lastHit = hit;
		if (currentCamera == null) currentCamera = NGUITools.FindCameraForLayer(go.layer);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

// The sprite that follows the pointer while an item is dragged.
public class UICursor : MonoBehaviour
{
	public Camera uiCamera;

	public static UIAtlas atlas;
	public static string spriteName;

	// Drops whatever the cursor carried.
	public static void Clear ()
	{
		atlas = null;
		spriteName = null;
	}
}

public static class NGUITools
{
	// A new child of the parent on its layer, carrying a sprite of the atlas.
	public static UISprite AddSprite (GameObject parent, UIAtlas atlas, string spriteName)
	{
		GameObject go = new GameObject("Sprite");
		if (parent != null)
		{
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// The camera that draws the layer: one on that layer, else the main camera.
	public static Camera FindCameraForLayer (int layer)
	{
		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		foreach (Camera cam in cameras)
			if (cam.gameObject.layer == layer) return cam;
		return Camera.main;
	}

	// Both ends included.
	public static int RandomRange (int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}
