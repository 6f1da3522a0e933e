/*
 * Drives a list of FractureGroup objects. GenerateFracture starts each group's scripted explosion
 * for a given duration, and does nothing when usePhysics is set. ResetFractureChunks puts the
 * pieces back, resetting chunk by chunk through FracturedObject when a group carries that
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片控制
/// </summary>
public class FractureControl : MonoBehaviour {

    /// <summary>
    /// 是否使用物理引擎
    /// </summary>
    public bool usePhysics;

    // 物理引擎模式下的不可见碎片材质
    public Material insideMat;

    /// <summary>
    /// 碎片模型容器
    /// </summary>
    public GameObject FractureModelContainer;

    /// <summary>
    /// 无物理引擎模式下碎片对象
    /// </summary>
    public List<FractureGroup> FractureObjects;

	public int splitCount = 5;
    /// <summary>
    /// 产生碎片
    /// </summary>
    public void GenerateFracture(float time)
    {
        if (!usePhysics)
        {
            FractureGroup go = null;
            for (int i = 0; i < FractureObjects.Count; i++)
            {
                go = FractureObjects[i];

                // Each group rolls its own random velocities, so groups scatter differently from
                // one another.
                go.Explode(time);

            }
        }
    }

    /// <summary>
    /// 重置碎片块位置
    /// </summary>
    public void ResetFractureChunks()
    {
        if (FractureObjects == null)
        {
            return;
        }
        FracturedObject fractureObject = null;
        // Exactly one of the two reset paths applies to each group: its own ResetPosition, or the
        // reset of every chunk listed by its FracturedObject.
        for (int i = 0; i < FractureObjects.Count; i++)
        {
            fractureObject = FractureObjects[i].GetComponent<FracturedObject>();
            if (fractureObject == null)
                FractureObjects[i].ResetPosition();
            else
            {
                for (int j = 0; j < fractureObject.ListFracturedChunks.Count; j++)
                {
                    fractureObject.ListFracturedChunks[j].ResetPosition();
                }
            }
        }
    }

}
