using UnityEngine;

/// <summary>
/// Smooths an object moved in FixedUpdate. The transform of the last two physics steps is kept;
/// each frame the object is shown between them, and the newest real state is put back before the
/// next physics step. InterpolatedTransformUpdater calls LateFixedUpdate after the object moved.
/// </summary>
public class InterpolatedTransform : MonoBehaviour
{
    private struct TransformData
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        public TransformData(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            this.position = position;
            this.rotation = rotation;
            this.scale = scale;
        }
    }

    // The older and the newer recorded physics step.
    private TransformData previous;
    private TransformData latest;

    void OnEnable()
    {
        ForgetPreviousTransforms();
    }

    /// <summary>
    /// Both recorded steps become the current transform, so nothing is interpolated from an old
    /// place.
    /// </summary>
    void ForgetPreviousTransforms()
    {
        latest = Current();
        previous = latest;
    }

    void FixedUpdate()
    {
        // The physics step starts from the real state, not from the interpolated one shown.
        Apply(latest);
    }

    /// <summary>
    /// Records the transform reached in this physics step.
    /// </summary>
    public void LateFixedUpdate()
    {
        previous = latest;
        latest = Current();
    }

    void Update()
    {
        // Share of the time between the last physics step and the next one, as Unity's
        // interpolation factor.
        float t = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        t = Mathf.Clamp01(t);

        transform.position = Vector3.Lerp(previous.position, latest.position, t);
        transform.rotation = Quaternion.Slerp(previous.rotation, latest.rotation, t);
        transform.localScale = Vector3.Lerp(previous.scale, latest.scale, t);
    }

    TransformData Current()
    {
        return new TransformData(transform.position, transform.rotation, transform.localScale);
    }

    void Apply(TransformData data)
    {
        transform.position = data.position;
        transform.rotation = data.rotation;
        transform.localScale = data.scale;
    }
}
