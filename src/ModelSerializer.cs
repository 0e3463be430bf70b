/*
 * Base for models giving an ID, a string form, and dictionary loading.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ModelSerializer
{
	public abstract string GetID();
	public abstract string Serialize();
	public abstract void Deserialize( Dictionary<string,object> dict );
}
