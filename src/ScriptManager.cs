/*
 * When Bonus[2] is set, deactivates the child named Enemy at start.
 */
using UnityEngine;

public class ScriptManager : MonoBehaviour
{
    void Start()
    {
        if (GlobalData.Bonus[2])
            transform.Find("Enemy").gameObject.SetActive(false);
    }
}
