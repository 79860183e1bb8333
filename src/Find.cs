/*
 * Returns the first GameObject called name among parent and its active descendants, in
 * GetComponentsInChildren order, or null when none matches.
 */
using UnityEngine;


public class Find : MonoBehaviour
{

    public static GameObject findInsideGameObject(GameObject parent, string name)
    {
        GameObject result = null;
        Transform[] objects = parent.GetComponentsInChildren<Transform>();
        for (int k = 0; k < objects.Length; k++)
        {
            if (objects[k].gameObject.name.Equals(name))
            {
                result = objects[k].gameObject;
                break;
            }
        }
        return result;
    }

}
