/*
 * Fires projectiles whose angle follows an animation curve sampled at the component's own elapsed
 * time, which Stop freezes.
 */
using UnityEngine;

public class ThrowingNinja:MonoBehaviour, IStoppable {

    public AnimationCurve aimingCurve;
    public ProjectileObstacle projectile;
    public bool randomizeStartState;
    public float shootDistance;

    float timeElapsed;
    bool running = true;
    
    void Start(){

        if(randomizeStartState){
            // Random offsets of 0 to 10 seconds keep instances from aiming in step.
            timeElapsed = Random.Range(0f, 10f);
            if(animation){
                foreach(AnimationState animationState in animation){
                    animationState.time = Random.Range(0f, 10f);
                }
            }
        }
    }
    
    void Update() {

        if(!running) {
            return;
        }

        timeElapsed += Time.deltaTime;
    }
    
    void Shoot(){

        if (!Game.running) {
            return;
        }

        // Skips firing when the ninja is beyond the camera's right edge plus shootDistance.
        if (transform.position.x > Camera.main.ViewportToWorldPoint(Vector3.one).x + shootDistance) {
            return;
        }

        float curveValue = aimingCurve.Evaluate(timeElapsed);

        // A curve value of 30 gives a z rotation of 150 degrees.
        Instantiate(projectile, transform.position, Quaternion.Euler(0, 0, 180 - curveValue));
    }
    
    public void Stop() {
        running = false;
    }
    
}
