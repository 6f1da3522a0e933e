/*
 * Gives each manager type T one shared holder Transform, created through UTools on first access
 * and created again if it has been destroyed.
 */
using UnityEngine;

public class Singleton<T> where T : Singleton<T>
{
    /// <summary>
    /// 管理器需要挂载的载体
    /// </summary>
    private static Transform mTrans;

    /// <summary>
    /// 管理器载体
    /// </summary>
    public static Transform Trans
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = UTools.CreateTransform<T>();
            }
            return mTrans;
        }
    }
}
