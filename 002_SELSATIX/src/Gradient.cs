/*
 * Colours a UI graphic's mesh with a vertical gradient. It finds the lowest and highest vertex
 * heights, then sets each vertex colour by its height between them, from bottomColor at the lowest
 * vertex to topColor at the highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gradient : BaseVertexEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;

    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }

        int count = vertexList.Count;

        if (count > 0)
        {
            // Both bounds start at the first vertex, so a single pass finds the extremes. A y
            // above the current top cannot also be below the bottom, which is why the else-if is
            // enough.
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex _vertex = vertexList[i];
                // Example: vertices from y -10 to 10 give a height of 20, so a vertex at y 0 gets
                // t 0.5 and lands halfway between the two colours.
                _vertex.color = Color32.Lerp(bottomColor, topColor, (_vertex.position.y - bottomY) / uiElementHeight);
                vertexList[i] = _vertex;
            }
        }
    }
}
