/*
 * Animates child objects flying apart without physics. Explode rolls a random velocity and spin
 * per child and starts a countdown, and Update moves and rotates every child each frame until the
 * countdown ends. Local positions and angles are captured once, in Start or SetChildList, and
 * ResetPosition writes them back. The velocity arrays are indexed in step with childs, so the list
 * must keep its length between Explode and the end of the motion.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 碎片组
/// </summary>
public class FractureGroup : MonoBehaviour
{
    /// <summary>
    /// 需要更改成子物体集合
    /// </summary>
    public List<GameObject> childs;
    public bool usePhysics;
    /// <summary>
    /// 子物体原始位置
    /// </summary>
    Vector3[] origPosition;
    /// <summary>
    /// 子物体原始角度
    /// </summary>
    Vector3[] origEulerAngles;
    bool startExplode = false;
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotateVelocity = 360;
    /// <summary>
    /// 每个爆炸物体x坐标角度
    /// </summary>
    public RandomSection rndX = new RandomSection(-10, 10);

    /// <summary>
    /// 每个爆炸物体y坐标角度
    /// </summary>
    public RandomSection rndY = new RandomSection(-10, 10);

    /// <summary>
    /// 每个爆炸物体z坐标角度
    /// </summary>
    public RandomSection rndZ = new RandomSection(-2, 2);

    /// <summary>
    /// 速度集
    /// </summary>
    Vector3[] rndDirectVelocity;

    /// <summary>
    /// 旋速集
    /// </summary>
    Vector3[] rndRotateVelocity;

    /// <summary>
    /// 重力
    /// </summary>
    float gravity = 0.98f;

    float lastTime;

    float totalTime;

    //记录xyz的子物体父节点碎片中的原始位置和旋转
    private void RecordLocalInfo()
    {
        // Captured only once. After the first recording, a later SetChildList keeps the earlier
        // originals as the reset baseline.
        if (origPosition != null)
        {
            return;
        }
        if (childs == null)
        {
            return;
        }
        origPosition = new Vector3[childs.Count];
        origEulerAngles = new Vector3[childs.Count];
        for (int i = 0; i < childs.Count; i++)
        {
            origPosition[i] = childs[i].transform.localPosition;
            origEulerAngles[i] = childs[i].transform.localEulerAngles;
        }
    }

    void Start()
    {
        RecordLocalInfo();
    }


    //为碎片模块赋值点数组
    public void SetChildList(List<GameObject> list)
    {
        childs = list;
        RecordLocalInfo();
    }

    //计算实时运动方向，并实时更新碎片模型块位置，每个碎片块由自己的方向向量和位置进行运动
    public void Explode(float time)
    {
        /// 生成碎片爆炸速度及每个碎片旋转速度
        rndDirectVelocity = new Vector3[childs.Count];
        rndRotateVelocity = new Vector3[childs.Count];
        for (int i = 0; i < rndDirectVelocity.Length; i++)
        {
            // Each axis draws from its RandomSection, inclusive of both ends for floats. Rotation
            // factors lie in 0 to 1 and are scaled by rotateVelocity in Update.
            rndDirectVelocity[i] = new Vector3(Random.Range(rndX.min, rndX.max), Random.Range(rndY.min, rndY.max), Random.Range(rndZ.min, rndZ.max));
            rndRotateVelocity[i] = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }

        //记录爆炸开始起始时间
        totalTime = time;
        // Calling Explode again before the countdown ends rerolls the velocities and restarts the
        // timer.
        lastTime = Time.timeSinceLevelLoad;

        startExplode = true;
    }

    //更新碎片块位置和方向
    void Update()
    {
        if (!startExplode)
        {
            return;
        }

        totalTime -= Time.deltaTime;

        // Reaching zero only clears the flag. The movement below still runs this frame, so one
        // last step is taken after the time is used up.
        if (totalTime <= 0.0f)
        {
            startExplode = false;
        }

        /// 计算帧速差值
        float diff = Time.timeSinceLevelLoad - lastTime;
        lastTime += diff;
        Transform trans = null;
        /// 重新计算碎片块位置
        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i] == null)
                continue;
            trans = childs[i].transform;
            // Motion is linear with a fixed factor of 5. A velocity x of 10 at a 0.02 s frame
            // moves 10 × 0.02 × 5 = 1 unit, and a rotation factor of 0.5 with rotateVelocity 360
            // turns 0.5 × 0.02 × 360 = 3.6 degrees.
            trans.localPosition += rndDirectVelocity[i] * Time.deltaTime * 5;
            trans.localEulerAngles += rndRotateVelocity[i] * Time.deltaTime * rotateVelocity;
        }
    }

    /// <summary>
    /// 碎片块的初始位置
    /// </summary>
    public void ResetPosition()
    {
        // Needs RecordLocalInfo to have run first. Children snap back in one step, but an
        // explosion still counting down keeps moving them on the next frame.
        for (int i = 0; i < childs.Count; i++)
        {
            childs[i].transform.localPosition = origPosition[i];
            childs[i].transform.localEulerAngles = origEulerAngles[i];
        }

    }

    /// <summary>
    /// Passes the request on to a FracturedObject on the same object, if one is there.
    /// </summary>
    public void DeleteChunks()
    {
        FracturedObject fractureObject = this.gameObject.GetComponent<FracturedObject>();
        if (fractureObject != null)
        {
            fractureObject.DeleteChunks();
        }
    }
}

/// <summary>
/// 随机数类
/// </summary>
[System.Serializable]
public class RandomSection
{
    /// <summary>
    /// 最小值
    /// </summary>
    public float min;
    /// <summary>
    /// 最大值
    /// </summary>
    public float max;

    /// <summary>
    /// Being Serializable, the ranges show on each group in the Inspector, with the field
    /// initializers supplying their starting values.
    /// </summary>
    public RandomSection(float _min, float _max)
    {
        min = _min;
        max = _max;
    }
}
