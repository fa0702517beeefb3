using UnityEngine;

public interface IStoppable
{
    void Stop();
}

public class Stoppable : MonoSingleton<Stoppable>
{
    public static void StopAll()
    {
        // Scans every active MonoBehaviour in the scene, so the cost grows with the object count.
        MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();

        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Each IStoppable behaviour is stopped once, however many an object carries.
            IStoppable stoppable = behaviour as IStoppable;

            if (stoppable != null)
                stoppable.Stop();
        }
    }
}
