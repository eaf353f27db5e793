// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI): the base of every UI component.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}
