/*
 * Abstract base for HUD type settings. Each subclass supplies its elements, image settings,
 * content factory and visibility test. The virtual hooks let a subclass attach users, run
 * per-frame work while the HUD is shown or hidden, react to player or selected-data changes, pick
 * a layout and place boxes. By default these hooks do nothing, return false or return null, so a
 * subclass overrides only what it needs.
 */
namespace Makinom.UI
{
	using Makinom;
	using Makinom.UI;
	using UnityEngine;

	public abstract class BaseHUDSetting : BaseTypeData
	{
		public abstract GUIBoxContent Create(HUDSetting hud);

		public abstract BaseHUDElement[] Elements {
			get;
		}

		public abstract HUDImageSettings Image {
			get;
		}

		public abstract bool EmptyElements {
			get;
		}

		public abstract bool IsVisible(HUD instance, DataCall call);


		/// <summary>
		/// When true, a box is added even though the HUD has no user game object; by default it
		/// stays false.
		/// </summary>
		public virtual bool AddBoxNoUser {
			get {
				return false;
			}
		}

		public virtual bool UpdateUsers {
			get {
				return false;
			}
		}


		public virtual void Register(HUD hud)
		{}

		public virtual void Unregister(HUD hud)
		{}


		public virtual void TickVisible(HUD hud, DataCall call)
		{}

		public virtual void TickInvisible(HUD hud, DataCall call)
		{}


		public virtual void PlayerChanged(HUD hud)
		{}

		public virtual void GlobalSelectedDataChanged(HUD hud)
		{}


		public virtual GUIBaseLayout GetLayout()
		{
			return null;
		}

		public virtual void SetBoxOffset(HUD hud, int index, GUIBox box, GUIBox previousBox, GameObject user)
		{}


		public virtual void CheckCursorOver(HUD hud)
		{}


		#region Editor
		/// <summary>
		/// Forwards the editor check to every element; when Elements is null nothing happens, so a
		/// subclass without elements needs no override.
		/// </summary>
		public virtual void EditorCheck()
		{
			if (Elements != null) {
				for (int i = 0; i < Elements.Length; i++) {
					Elements[i].EditorCheck();
				}
			}
		}

		public virtual void EditorTypeChangeCheck()
		{
			if (Elements != null) {
				for (int i = 0; i < Elements.Length; i++) {
					Elements[i].EditorTypeChangeCheck();
				}
			}
		}
		#endregion
	}
}
