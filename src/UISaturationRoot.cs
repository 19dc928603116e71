/*
 * Applies a saturation shader to all draw calls of its panel and writes per-vertex saturation into
 * each mesh's second UV channel. UISaturation components register their widgets here. LateUpdate
 * rebuilds only when NeedsUpdate is set: on registration changes, on panel geometry updates, on
 * Saturation changes, and when the panel is re-enabled. For each draw call it walks the panel's
 * visible widgets in order, relying on their vertices lying consecutively in the mesh. Registered
 * widgets get their saturation; all others get 1.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public sealed class UISaturationRoot : MonoBehaviour
{
    public bool NeedsUpdate{ get; set; }

    private UIPanel panel;
    private Shader saturationShader;
    /// <summary>
    /// The map is keyed by UIWidget, so LateUpdate can match the panel's widgets directly.
    /// </summary>
    private Dictionary<UIWidget, UISaturation> widgets = new Dictionary<UIWidget, UISaturation>();

    private void Awake()
    {
        this.panel = base.GetComponent<UIPanel>();
        this.panel.onGeometryUpdated += this.OnGeometryUpdated;
        this.NeedsUpdate = true;
        this.saturationShader = Shader.Find("Unlit/AlphaBlendedColor Saturation 2-Sided");
    }   

    private void OnDestroy()
    {
        panel.onGeometryUpdated -= OnGeometryUpdated;
    }

    public void AddWidget(UISaturation saturation)
    {
        widgets[saturation.Widget] = saturation;
        NeedsUpdate = true;
    }

    public void RemoveWidget(UISaturation saturation)
    {
        widgets.Remove(saturation.Widget);
        NeedsUpdate = true;
    }

    private bool panelActive = true;
    /// <summary>
    /// The panel's enabled state is remembered across frames, so turning a disabled panel back on
    /// triggers a rebuild.
    /// </summary>
    public void Update()
    {
        if(panel != null)
        {
            if(!panelActive && panel.enabled)
            {
                NeedsUpdate = true;
            }
            panelActive = panel.enabled;
        }
    }

    private void LateUpdate()
    {
        if (this.NeedsUpdate)
        {
            int drawCallsCount = this.panel.drawCalls.Count;
            for (int i = 0; i < drawCallsCount; ++i)
            {
                UIDrawCall drawCall = this.panel.drawCalls[i];
                // Every draw call gets the shader, even one holding no registered widget.
                drawCall.shader = this.saturationShader;

                MeshFilter meshFilter = drawCall.gameObject.GetComponent<MeshFilter>();
                if(!meshFilter)
                {
                    continue;
                }

                Mesh mesh = meshFilter.sharedMesh;                
                if (!mesh)
                {
                    continue;
                }

                // The default (1, 1) leaves unregistered widgets at full saturation.
                Vector2[] uvs = new Vector2[mesh.vertexCount];
                for(int k = 0; k < uvs.Length; k++) 
                {
                    uvs[k].Set(1f, 1f);
                }                    

                int vertIdx = 0;
                int widgetsCount = panel.widgets.Count;
                for (int j = 0; j < widgetsCount; ++j)
                {
                    UIWidget widget = panel.widgets[j];
                    // Only visible widgets with vertices on this draw call advance the index. For
                    // example, widgets with 4 and 8 vertices fill indices 0–3 and 4–11.
                    if (widget.drawCall == drawCall && widget.isVisible && widget.hasVertices)
                    {
                        int vertCount = widget.geometry.verts.size;
                        UISaturation saturation = null;
                        if(widgets.TryGetValue(widget, out saturation))
                        {
                            for(int k = vertIdx; k < vertIdx+ vertCount; ++k) 
                            {
                                // x carries the widget's saturation; y stays 1.
                                uvs[k].Set(saturation.Saturation, 1f);
                            }
                        }
                        vertIdx += widget.geometry.verts.size;
                    }
                }

                // The whole UV2 array is replaced on the shared mesh for this draw call.
                mesh.uv2 = uvs;
            }
            this.NeedsUpdate = false;
        }
    }

    private void OnGeometryUpdated()
    {
        this.NeedsUpdate = true;
    }
}
