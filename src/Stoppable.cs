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
        MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();

        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Only the first IStoppable component on each object is stopped.
            IStoppable stoppable = behaviour.GetComponent(typeof(IStoppable)) as IStoppable;

            if (stoppable != null)
                stoppable.Stop();
        }
    }
}
