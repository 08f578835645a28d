/*
 * Maps a float time to a particle Color. SingleParticleColors samples one Gradient.
 * ChildDependentParticleColors chooses between two gradients on every call, depending on
 * Singleton<Live2DManager>.Instance.ChildIsKlaus(). ParticleColors makes the same two-way choice
 * as a standalone ScriptableObject outside the abstract base.
 */
using PRIBEVAN;
using UnityEngine;

public abstract class AbstractParticleColors : ScriptableObject
{
    public abstract Color Evaluate(float inputTime);
}

[CreateAssetMenu(fileName = "SingleParticleColor", menuName = "ScriptableObject/SingleParticleColor")]
public class SingleParticleColors : AbstractParticleColors
{
    public Gradient ColorGradient;

    public override Color Evaluate(float inputTime)
    {
        // Unity's Gradient.Evaluate expects a time from 0 to 1.
        return ColorGradient.Evaluate(inputTime);
    }
}

[CreateAssetMenu(fileName = "ChildDependentParticleColor", menuName = "ScriptableObject/ChildDependentParticleColor")]
public class ChildDependentParticleColors : AbstractParticleColors
{
    public Gradient KlausColorGradient;
    public Gradient KarinColorGradient;

    public override Color Evaluate(float inputTime)
    {
        // Checked on every call, so the colour follows whichever child is current at that moment.
        if (Singleton<Live2DManager>.Instance.ChildIsKlaus())
        {
            return KlausColorGradient.Evaluate(inputTime);
        }
        else
        {
            return KarinColorGradient.Evaluate(inputTime);
        }
    }
}


public class ParticleColors : ScriptableObject
{
	public Gradient KlausColorGradient;
	public Gradient KarinColorGradient;

    public Color Evaluate(float inputTime)
    {
		if (Singleton<Live2DManager>.Instance.ChildIsKlaus())
		{
			return KlausColorGradient.Evaluate(inputTime);
		}
        else
        {
			return KarinColorGradient.Evaluate(inputTime);
		}
	}
}
