/*
 * Marks the eagle of the older player controller (Players), which finds it by the name "Eagle".
 * Nothing calls into it.
 */
using UnityEngine;

namespace GameFramework
{
    public class eagleController : MonoBehaviour
    {
    }
}
