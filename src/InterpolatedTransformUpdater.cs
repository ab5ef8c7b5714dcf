/*
 * Calls the sibling InterpolatedTransform's LateFixedUpdate once per physics step, from
 * FixedUpdate.
 */
using UnityEngine;

public class InterpolatedTransformUpdater : MonoBehaviour
{
	private InterpolatedTransform m_interpolatedTransform;

	void Awake()
	{
		m_interpolatedTransform = GetComponent<InterpolatedTransform>();
    }

	void FixedUpdate()
	{
		m_interpolatedTransform.LateFixedUpdate();
    }
}
