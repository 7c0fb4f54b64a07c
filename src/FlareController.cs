/*
 * A decoy flare. On spawn it takes over the first seeking missile within 250 units and aims it at
 * itself. It then drifts sideways and falls for five seconds before destroying itself. If the
 * captured missile comes within 3 units during the first 3 seconds, the missile's target is
 * cleared.
 */
using UnityEngine;
using System;

public class FlareController : MonoBehaviour
{
    public float velocity = 20f;
    private GameObject diffusedMissile;
    private float createdAt;
    private float effectiveRadius = 250f;
    private float effectiveLife = 3f;
    private float life = 5f;
    public int direction;

    /// <summary>
    /// Shared by every flare, so successive flares drift to alternate sides.
    /// </summary>
    private static int internalIndex = 0;

    private void Start() {
        createdAt = Time.time;
        internalIndex += 1;
        // The counter modulo 2 is 0 or 1, so the first flare gets 1*2-1 = +1 and the second gets
        // 0*2-1 = -1.
        direction = Mathf.RoundToInt(internalIndex % 2) * 2 - 1;
        var colliders = Physics.OverlapSphere(transform.position, effectiveRadius);
        for (var i = 0; i < colliders.Length; i++) {
            var mm = colliders[i].gameObject.GetComponent<MoverMissile>();
            // Clearing Seeker stops later flares from taking the same missile, and the break
            // limits each flare to one missile.
            if (mm && mm.Seeker) {
                mm.Seeker = false;
                mm.Target = gameObject;
                diffusedMissile = colliders[i].gameObject;
                diffusedMissile.transform.LookAt(transform);
                break;
            }
        }
    }

    private float lastNoiseAt;
    private Vector3 noise;

    private void Update() {
        // The drop grows with age and reaches 1 per frame at 5 s. Sideways drift reaches its 0.2
        // cap after 0.02 s.
        var losFade = (Time.time - createdAt) / 5f;
        var sdiff = Mathf.Min((Time.time - createdAt) * 10f, 0.2f);
        // Noise is redrawn every 0.1 s, with each axis between -0.05 and 0.05.
        if (Time.time > lastNoiseAt + 0.1f) {
            noise = new Vector3(
                UnityEngine.Random.Range(-1f, 1f),
                UnityEngine.Random.Range(-1f, 1f),
                UnityEngine.Random.Range(-1f, 1f)) * 0.05f;
            lastNoiseAt = Time.time;
        }
        // drop, drift and noise are amounts a frame at 60 frames a second
        transform.position += transform.forward * velocity * 0.75f * Time.deltaTime + (new Vector3(0, -losFade, 0) + transform.right * direction * sdiff + noise) * Time.deltaTime * 60f;

        if (Time.time > createdAt + life) {
            Destroy(gameObject);
        }

        // This check still runs in the frame Destroy is called, because Destroy takes effect only
        // at the end of the frame.
        if (diffusedMissile && Time.time < createdAt + effectiveLife) {
            var distance = Vector3.Distance(diffusedMissile.transform.position, transform.position);
            if (distance < 3f) {
                diffusedMissile.GetComponent<MoverMissile>().Target = null;
                diffusedMissile.GetComponent<MoverMissile>().Seeker = false;
                diffusedMissile = null;
            }
        }
    }
}
