/*
 * Unity property attribute that only stores a regex pattern and a help message for a serialized
 * field.
 */
using UnityEngine;
public class RegexAttribute : PropertyAttribute
{
	public readonly string pattern;
	public readonly string helpMessage;
	public RegexAttribute (string pattern, string helpMessage)
	{
		this.pattern = pattern;
		this.helpMessage = helpMessage;
	}
}
