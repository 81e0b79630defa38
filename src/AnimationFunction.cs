/*
 * Destroys this component's own GameObject whenever Die is invoked.
 */
using UnityEngine;

public class AnimationFunction : MonoBehaviour {

    void Die() {
        Destroy(gameObject);

    }

}
