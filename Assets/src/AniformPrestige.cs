/*
 * Component with an OnClick handler whose body is empty, so clicks do nothing.
 */
using UnityEngine;

public class AniformPrestige : MonoBehaviour
{
	public void OnClick()
	{
	}
}
