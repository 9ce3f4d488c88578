/*
 * Base class for ranked notifications; subclasses override Step to set Weight.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
    [HideInInspector]
    public int Weight;

    public virtual void Step()
    {

    }
}
