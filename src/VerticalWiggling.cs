using UnityEngine;

public class VerticalWiggling : MonoBehaviour
{
    private const float WORK_CHANCE = 1;

    public float frequency;
    public float amplitude;
    private const float MaxFrequency = .5f;
    private const float MinFrequency = .2f;
    private const float MaxAmplitude = .5f;
    private const float MinAmplitude = .2f;

    private float currentT;
    private Vector3 startPos;

    private const float DOUBLE_PI = 2f * Mathf.PI;

	void Start () 
    {
        // WORK_CHANCE is 1 and Random.value never exceeds 1, so this branch never runs.
        if (Random.value > WORK_CHANCE)
        {
            this.enabled = false; //the script turns off, if the random number is outside the WORK_CHANCE
            return;
        }

        frequency = Random.Range(MinFrequency, MaxFrequency);
        amplitude = Random.Range(MinAmplitude, MaxAmplitude);
        // The centre is raised by one amplitude, so the object bobs between its placed position
        // and two amplitudes above it.
        startPos = transform.localPosition + transform.up * amplitude;

        // A random starting phase keeps objects out of step.
        currentT = Random.value * (DOUBLE_PI);
	}

    void Update()
    {
        // Each frame adds its own time, so bobbing runs at frequency whatever the frame rate, and
        // it stops when timeScale is 0.
        currentT += Time.deltaTime * frequency * DOUBLE_PI;

        if (currentT > DOUBLE_PI) currentT -= DOUBLE_PI;
        transform.localPosition = startPos + transform.up * amplitude * Mathf.Cos(currentT);
    }
}
