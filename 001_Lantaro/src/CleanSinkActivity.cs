/*
 * Raises the "CleanlinessFace" global property by "CleaningInSinkIncrement", 0.03 by default, on
 * each Run.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

public class CleanSinkActivity : CommandBehaviour
{
	public override void Run()
	{
		GlobalProperties.Add<float>("CleanlinessFace", GlobalProperties.Get<float>("CleaningInSinkIncrement", 0.03f));
	}

	public override string Name { get; set;}
}
