using UnityEngine;

public interface IStoppable
{
    void Stop();
}

public class Stoppable : MonoSingleton<Stoppable>
{
    public static void StopAll()
    {
        // Scans every active MonoBehaviour in the scene, so the cost grows with the object count;
        // one object with several behaviours is asked more than once.
        MonoBehaviour[] stoppables = FindObjectsOfType<MonoBehaviour>();

        foreach (MonoBehaviour stoppable in stoppables)
        {
            // Only the first IStoppable component on each object is stopped.
            IStoppable stoppableMono = stoppable.GetComponent(typeof(IStoppable)) as IStoppable;

            if (stoppableMono != null)
                stoppableMono.Stop();
        }
    }
}
