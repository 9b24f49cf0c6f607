/*
 * Graphic that draws nothing, because its mesh is cleared after base population. It can still take
 * raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class GraphicCast : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            vh.Clear();
        }
    }
}
