using UnityEngine;

/// <summary>
/// Start reads the material from this Renderer.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class ResonanceAudioDemoCubeController : MonoBehaviour {
  private Material material;

  void Start() {
    // Renderer.material returns a per-instance copy, so colour changes affect only this cube.
    material = GetComponent<Renderer>().material;
    SetGazedAt(false);
  }

  public void SetGazedAt(bool gazedAt) {
    material.color = gazedAt ? Color.green : Color.red;
  }

  /// <summary>
  /// After clamping, y is at least 0.5 and the vector is no longer unit length, e.g. (0.8, -0.6, 0)
  /// becomes (0.8, 0.5, 0).
  /// </summary>
  public void TeleportRandomly() {
    // Pick a random point on a unit sphere.
    Vector3 direction = Random.onUnitSphere;

    // Limit the angle to be close to horizontal for a better experience (less
    // (up and down) and more air mouse movement).
    direction.y = Mathf.Clamp(direction.y, 0.5f, 1f);

    // Pick a random distance between 1.5 and 3.5 meters.
    float distance = 2f * Random.value + 1.5f;

    // Move the cube in the direction with a distance of |distance|.
    transform.localPosition = distance * direction;
  }
}
