/*
 * Each ELBEROSprite registers with the scene's SpriteSystem while enabled and marks itself dirty
 * whenever its position, scale or rotation changes, which prompts the system to rebuild its
 * combined mesh. The comparer orders sprites by a depth key based on the camera.
 */
#pragma warning disable 0649

using elbeRo.General;
using UnityEngine;

[AddComponentMenu("EvdaTia/Rendering/Sprite")]
public sealed class ELBEROSprite : CachedMonoBehaviour
{
	[HideInInspector]
	public Rect uvs;
	public Material material;

	public delegate void SpriteDelegate(ELBEROSprite sprite);
	public event SpriteDelegate OnChanged;

	[HideInInspector]
	internal float distance;
	/// <summary>
	/// Starts true so a new sprite triggers a rebuild; SpriteSystem clears it after each rebuild.
	/// </summary>
	internal bool isDirty = true;

	public Color color = Color.white;

	private Vector3 lastPosition;
	private Vector3 lastScale;
	private Quaternion lastRotation;

	protected override void OnEnable()
	{
		base.OnEnable();

		var ss = (SpriteSystem)FindObjectOfType(typeof(SpriteSystem));
		if(ss) { ss.AddSprite(this); }

		lastPosition = cachedTransform.position;
		lastScale    = cachedTransform.localScale;
		lastRotation = cachedTransform.rotation;
	}

	void OnDisable()
	{
		if(!IsApplicationShuttingDown)
		{
			var ss = (SpriteSystem)FindObjectOfType(typeof(SpriteSystem));
			if(ss) { ss.RemoveSprite(this); }
		}
	}

	void Update()
	{
		// Only transform changes set isDirty; changing color or uvs alone does not.
		bool trafoSame =   lastPosition == cachedTransform.position
						&& lastScale    == cachedTransform.localScale
						&& lastRotation == cachedTransform.rotation;

		if(!trafoSame)
		{
			lastPosition = cachedTransform.position;
			lastScale    = cachedTransform.localScale;
			lastRotation = cachedTransform.rotation;
			isDirty      = true;
		}
	}
}

public class SpriteDrawLayerComparer : System.Collections.IComparer
{
	static ELBEROSprite s1;
	static ELBEROSprite s2;

	public int Compare(object a, object b)
	{
		s1 = (ELBEROSprite)a;
		s2 = (ELBEROSprite)b;

		Camera cam = Camera.main;
		if(cam != null)
		{
			Transform camTransform = cam.transform;

			// The key is the camera-forward dot position times the squared camera distance. With
			// the camera at the origin looking along +Z, sprites at z=2 and z=3 give 8 and 27, so
			// the z=3 sprite sorts first. With no main camera, every pair compares equal.
			float sqrDistA = Vector3.Dot(camTransform.forward, s1.cachedTransform.position);
			float sqrDistB = Vector3.Dot(camTransform.forward, s2.cachedTransform.position);

			sqrDistA *= (camTransform.position - s1.cachedTransform.position).sqrMagnitude;
			sqrDistB *= (camTransform.position - s2.cachedTransform.position).sqrMagnitude;

			if(sqrDistA < sqrDistB)
			{ return 1; }

			if(sqrDistA > sqrDistB)
			{ return -1; }
		}

		return 0;
	}
}
