/*
 * What a respawnable level object offers to Respawn and TemplateActive: start moving, stop its
 * routines, go back to its first state, and tell where it started.
 */
using UnityEngine;

namespace GameFramework
{
    public interface IRespawn
    {
        void KickStart();
        void Respawn();
        Vector3 GetInitialPosition();
        void MyStopCoroutine();
    }
}
