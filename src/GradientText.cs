/*
 * Recolors the vertices of a UI graphic so its color runs from bottomColor to topColor along one
 * axis. ModifyVertices first scans the vertex list for the lowest and highest coordinate on that
 * axis, then gives each vertex a color interpolated by its position between them. horizonOpt
 * switches the axis from y to x, putting bottomColor at the smallest x.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class GradientText : BaseVertexEffect
{
	[SerializeField]
	private Color32           topColor        = Color.white;
	[SerializeField]
	private Color32           bottomColor     = Color.black;


    public bool horizonOpt = false;

	public override void ModifyVertices (List<UIVertex> vertexList)
	{
		// Inactive components and empty vertex lists leave the vertices untouched.
		if (!IsActive ())
		{
			return;
		}

		int count = vertexList.Count;

		if (count == 0)
		{
			return;
		}

        if (horizonOpt)
        {
            UIVertex vertex0 = vertexList[0];
            // In this branch the Y-named variables hold x coordinates, so "bottom" is the smallest
            // x and "top" the largest.
            float bottomY = vertex0.position.x;
            UIVertex vertex1 = vertexList[0];
            float topY = vertex1.position.x;
            for (int i = 1; i < count; i++)
            {
                UIVertex vertex = vertexList[i];
                float y = vertex.position.x;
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
            for (int j = 0; j < count; j++)
            {
                UIVertex vertex = vertexList[j];
                // Each vertex's fraction of the span picks its color: with x running from 0 to 20,
                // a vertex at 5 gets a quarter of the way from bottomColor to topColor.
                vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.x - bottomY) / uiElementHeight);
                vertexList[j] = vertex;
            }
        }
        else
        {
            UIVertex vertex0 = vertexList[0];
            float bottomY = vertex0.position.y;
            UIVertex vertex1 = vertexList[0];
            float topY = vertex1.position.y;
            for (int i = 1; i < count; i++)
            {
                UIVertex vertex = vertexList[i];
                float y = vertex.position.y;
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
            for (int j = 0; j < count; j++)
            {
                UIVertex vertex = vertexList[j];
                // Same interpolation on y: the lowest vertex gets bottomColor and the highest gets
                // topColor.
                vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / uiElementHeight);
                vertexList[j] = vertex;
            }
        }
	}
}
