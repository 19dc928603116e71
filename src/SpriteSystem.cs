/*
 * Combines every registered ELBEROSprite into one mesh drawn with a single material. Sprites
 * register themselves on enable, and each LateUpdate rebuilds the mesh if any sprite is dirty or
 * one was removed. The rebuild sorts sprites farthest-first from this object's position, then
 * writes four vertices, four colors and four UVs, plus six triangle indices, for each sprite.
 * Initialize must have run first, since UpdateMesh does nothing without a mesh.
 */
#pragma warning disable 0649

using System.Linq;
using elbeRo.General;
using UnityEngine;
using elbeRo.Singleton;
using System.Collections.Generic;

[AddComponentMenu("EvdaTia/Rendering/SpriteSystem")]
public class SpriteSystem : MonoBehaviourSingleton<SpriteSystem>
{
	public Material material;

	private MeshFilter meshFilter;
	private Mesh mesh;

	private Vector3[] vertices = new Vector3[ 1 ];
	private int[] triangles = new int[ 1 ];
	private Vector2[] uv = new Vector2[ 1 ];
	private Color[] colors = new Color[ 1 ];

	private List<ELBEROSprite> sprites = new List<ELBEROSprite>();

	private bool needsRebuild;


	protected override bool DoNotDestroyOnLoad
	{
		get { return false; }
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		Initialize();
	}

	/// <summary>
	/// Can be called again: it destroys the previous mesh, creates a fresh one and re-collects
	/// every ELBEROSprite found in the scene, marking each dirty so the next LateUpdate rebuilds.
	/// </summary>
	public void Initialize()
	{
		meshFilter = GetComponent<MeshFilter>();
		if(!meshFilter) { meshFilter = gameObject.AddComponent<MeshFilter>(); }
		if(!GetComponent<Renderer>()) { gameObject.AddComponent<MeshRenderer>(); }

		GetComponent<Renderer>().sharedMaterial = material;

		if(mesh) { ELBEROTools.DestroyImmediate(mesh, false); }

		mesh = new Mesh();
		meshFilter.sharedMesh = mesh;


		// collect all sprites
		sprites.Clear();

		var allSprites = FindObjectsOfType(typeof(ELBEROSprite));

		foreach(ELBEROSprite sprite in allSprites)
		{
			sprite.isDirty = true;
			sprites.Add(sprite);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	void OnDisable()
	{
	}


	public void AddSprite(ELBEROSprite sprite)
	{
		// Duplicate adds are ignored; a new sprite is marked dirty so the next LateUpdate includes
		// it.
		if(!sprites.Contains(sprite))
		{
			sprites.Add(sprite);
			sprite.isDirty = true;
		}
	}

	public void RemoveSprite(ELBEROSprite sprite)
	{
		if(sprites.Contains(sprite))
		{
			sprites.Remove(sprite);
			// A removed sprite leaves no dirty flag in the list, so this flag forces the rebuild
			// instead.
			needsRebuild = true;
		}
	}

	int CompareSpriteDepth(ELBEROSprite a, ELBEROSprite b) 
	{
		if (a != null && b != null && Camera.main)
		{
			var camTransform = Camera.main.transform;

			float sqrDistA = (camTransform.position - a.cachedTransform.position).sqrMagnitude;
			float sqrDistB = (camTransform.position - b.cachedTransform.position).sqrMagnitude;

			sqrDistA *= Vector3.Dot(camTransform.forward, a.cachedTransform.position);
			sqrDistB *= Vector3.Dot(camTransform.forward, b.cachedTransform.position);

			return (sqrDistA < sqrDistB) ? -1 : 1;
		}

		return 1;
	}

	void LateUpdate()
	{

		if(needsRebuild || sprites.FirstOrDefault(s => s.isDirty) != null)
		{
			needsRebuild = false;
			Vector3 camPos = cachedTransform.position;
			// Sorts by squared distance from this object's own position, largest first, so farther
			// sprites get lower vertex indices.
			sprites = sprites.OrderByDescending(s => (camPos - s.cachedTransform.position).sqrMagnitude).ToList();

			UpdateMesh();
			sprites.ForEach(s => s.isDirty = false);
		}
	}

	void UpdateMesh()
	{
		if(!mesh) { return; }
		mesh.Clear();

		int count = sprites.Count;

		if (count > 0)
		{

			// The arrays only grow, so when the count shrinks the trailing slots keep stale data
			// that no triangle index references; e.g. 10 sprites then 6 leaves the arrays at 40
			// while the triangles cover indices 0 to 23.
			if(vertices.Length < count * 4) // resize
			{
				vertices = new Vector3[ count * 4 ];
				uv = new Vector2[ count * 4 ];
				colors = new Color[ count * 4 ];
			}

			triangles = new int[ count * 6 ];

			for(int i=0; i< count; i++)
			{
				ELBEROSprite sprite = sprites[i];

				Vector3 _right = sprite.cachedTransform.right;
				Vector3 _up    = sprite.cachedTransform.up;

				Vector3 _pos   = transform.worldToLocalMatrix.MultiplyPoint(sprite.cachedTransform.position);
				Vector3 _scale = sprite.cachedTransform.localScale;

				Vector2 _uvOfs = Vector2.zero;

				Rect _uvs = sprite.uvs;

				int offsetVertices = i * 4;
				// Corners lie at ±0.5 along the sprite's world right and up axes, times its local
				// scale, around its position in this object's local space; with scale (2,1),
				// corner 0 is pos minus right minus 0.5·up. _uvOfs is zero here.
				vertices[offsetVertices + 0] = _pos + (_right * (-0.5f - _uvOfs.x) * _scale.x + _up * (-0.5f + _uvOfs.y) * _scale.y);
				vertices[offsetVertices + 1] = _pos + (_right * (-0.5f - _uvOfs.x) * _scale.x + _up * ( 0.5f + _uvOfs.y) * _scale.y);
				vertices[offsetVertices + 2] = _pos + (_right * ( 0.5f - _uvOfs.x) * _scale.x + _up * ( 0.5f + _uvOfs.y) * _scale.y);
				vertices[offsetVertices + 3] = _pos + (_right * ( 0.5f - _uvOfs.x) * _scale.x + _up * (-0.5f + _uvOfs.y) * _scale.y);

				colors[offsetVertices + 0] = sprite.color;
				colors[offsetVertices + 1] = sprite.color;
				colors[offsetVertices + 2] = sprite.color;
				colors[offsetVertices + 3] = sprite.color;

				// The UV corners follow the same order as the vertices: bottom-left, top-left,
				// top-right and bottom-right of the sprite's uvs rect.
				uv[offsetVertices + 0].x = _uvs.x;
				uv[offsetVertices + 0].y = _uvs.y;

				uv[offsetVertices + 1].x = _uvs.x;
				uv[offsetVertices + 1].y = _uvs.y + _uvs.height;

				uv[offsetVertices + 2].x = _uvs.x + _uvs.width;
				uv[offsetVertices + 2].y = _uvs.y + _uvs.height;

				uv[offsetVertices + 3].x = _uvs.x + _uvs.width;
				uv[offsetVertices + 3].y = _uvs.y;

				int offsetTri = i * 6;

				// A negative product means the quad is mirrored on one axis (e.g. scale (-1,1)),
				// so the winding is reversed to keep the same side facing front.
				bool handedness = sprite.cachedTransform.localScale.x * sprite.cachedTransform.localScale.y > 0.0f;

				if(handedness)
				{
					triangles[offsetTri + 0] = offsetVertices + 0;
					triangles[offsetTri + 1] = offsetVertices + 1;
					triangles[offsetTri + 2] = offsetVertices + 2;

					triangles[offsetTri + 3] = offsetVertices + 0;
					triangles[offsetTri + 4] = offsetVertices + 2;
					triangles[offsetTri + 5] = offsetVertices + 3;
				}
				else
				{
					triangles[offsetTri + 0] = offsetVertices + 0;
					triangles[offsetTri + 1] = offsetVertices + 2;
					triangles[offsetTri + 2] = offsetVertices + 1;

					triangles[offsetTri + 3] = offsetVertices + 0;
					triangles[offsetTri + 4] = offsetVertices + 3;
					triangles[offsetTri + 5] = offsetVertices + 2;
				}
			}

			mesh.vertices  = vertices;
			mesh.uv        = uv;
			mesh.colors    = colors;
			mesh.triangles = triangles;
		}
	}
}
