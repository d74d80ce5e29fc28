using UnityEngine;

/// <summary>
/// A UI button: a tap sends MethodToInvoke to CallBackClass.
/// </summary>
public class EX2D_Button : MonoBehaviour
{
	public GameObject	CallBackClass;
	public string		MethodToInvoke;

	private void OnClick()
	{
		CallBackClass.SendMessage(MethodToInvoke);
	}
}
