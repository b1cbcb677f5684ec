/*
 * Gives a subclass a static Instance that looks up the first T in the scene on first use and
 * caches it.
 */
using UnityEngine;

/****
 * シーンに一つだけ置くMonoBehaviourの基底クラス
 ****/

public class SMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            //シーンから探して保持する
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
