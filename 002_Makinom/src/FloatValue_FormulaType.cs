/*
 * Supplies a float by running a formula, chosen by ID, on a fixed start value, a user game object
 * and a target game object. GetValue resolves both objects through the incoming call and returns 0
 * unless both exist. When both exist, the formula gets new, empty variable and selected-data
 * handlers plus the global input ID. SetData reads the base settings first and then rebuilds both
 * object selections from flat keys when that format is present.
 */
using UnityEngine;

namespace Makinom
{
	// Formula.
	// Result from a defined Maki formula.

	[EditorSettingInfo("Formula", "The result of a formula.", "", listName = "Value/Formula")]
	public class FloatValue_FormulaType : FloatValue_BaseType
	{
		/// <summary>
		/// Index into the formula list held by Maki.Formulas; GetValue and ToString both look the
		/// formula up there.
		/// </summary>
		[EditorHelp(	"Formula",
		            "Select the formula used for calculation.",
		            "")]
		[EditorInfo(DataType.FormulaList, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public int formulaID = 0;

		[EditorHelp(	"Initial Value",
		            "The initial value passed to the formula.\nThe formula will use the initial value as it's base and start the calculation with that value.",
		            "")]
		public float initialValue = 0;

		[EditorInfo(titleLabel = "User Game Object")]
		public GameObjectSelection userObject = new GameObjectSelection();

		[EditorInfo(titleLabel = "Target Game Object")]
		public GameObjectSelection targetObject = new GameObjectSelection();

		// Constructors.
		
		public FloatValue_FormulaType()
		{
		}
		
		// Converter.

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Only data holding an int under userObject is read in this flat form, and
			// targetObject is rebuilt inside the same branch, so data that has only targetObject
			// leaves the current target selection untouched.
			if (data.Contains<int>("userObject"))
			{
				userObject = new GameObjectSelection();
				data.Get<GameObjectType>("userObject", ref userObject.type);
				if (GameObjectType.SelectedData == userObject.type)
				{
					// If userObjectKey is absent, skey stays empty and the selected data is looked
					// up globally under an empty key.
					string skey = "";
					data.Get<string>("userObjectKey", ref skey);
					userObject.selectedData = new BaseSelectedData();
					userObject.selectedData.origin = SelectedDataOriginSimple.Global;
					userObject.selectedData.key = new StringValue(skey);
				}

				targetObject = new GameObjectSelection();
				data.Get<GameObjectType>("targetObject", ref targetObject.type);
				if (GameObjectType.SelectedData == targetObject.type)
				{
					string skey = "";
					data.Get<string>("targetObjectKey", ref skey);
					targetObject.selectedData = new BaseSelectedData();
					targetObject.selectedData.origin = SelectedDataOriginSimple.Global;
					targetObject.selectedData.key = new StringValue(skey);
				}
			}
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			GameObject uobject = userObject.GetObject(call);
			GameObject tobject = targetObject.GetObject(call);
			if (null != uobject && null != tobject)
			{
				// The handlers are created new on each call, so variables the formula sets do not
				// reach the caller; the input ID is the global one, not call.inputID.
				return Maki.Formulas.Get(formulaID).Calculate(new FormulaCall(initialValue, uobject, tobject,
				                                                              new VariableHandler(),
				                                                              new SelectedDataHandler(),
				                                                              Maki.Control.InputID));
			}
			return 0;
		}
		
		public override string ToString()
		{
			return Maki.Formulas.GetName(formulaID);
		}
	}
}
