using UnityEngine;

/// <summary>
/// Base of the panels that GameObjectProvider closes: isQuit is set while it is quit, isKill while
/// it is removed, and both are cleared when it is started again, so a closing panel can ignore late
/// input.
/// </summary>
public class DCAnimateClose : MonoBehaviour {
	[HideInNormalInspector] public bool isQuit;
	[HideInNormalInspector] public bool isKill;
}
