/*
 * Destroys its game object as soon as any particle system on that same object stops being alive;
 * with no particle systems it is never destroyed.
 */
using UnityEngine;

[AddComponentMenu("Game/Utils/ParticlesAutoDestroy")]
public class ParticlesAutoDestroy : MonoBehaviour {
    private ParticleSystem[] particles;

    void Start() {
        particles = this.GetComponents<ParticleSystem>();
    }

    void Update() {
        if (particles == null) {
            return;
        }

        bool isAllAlive = true;

        foreach (var particle in particles) {
            if (!particle.IsAlive()) {
                isAllAlive = false;
                break;
            }
        }

        if (isAllAlive) {
            return;
        }

        Destroy(this.gameObject);
    }
}
