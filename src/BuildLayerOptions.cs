/*
 * Exposes the serialized OptionSet array of the shared build-settings instance statically.
 */
using UnityEngine;

public class BuildLayerOptions : BuildSettings<BuildLayerOptions> {
	[SerializeField]
	protected OptionSet[] m_sets = new OptionSet[0];

	public static OptionSet[] OptionSets { get { return Instance.m_sets; } }
}
