/*
 * Holds helpers used while a schematic runs: an ordering for timeline points, a countdown that
 * continues a node once its delay has passed, and a dialogue choice option. A choice option holds
 * per-language content, an optional variable condition that decides whether it is available, and a
 * custom skin that is applied to the content it builds.
 */
using Makinom;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using Makinom.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	namespace Schematics
	{
		/// <summary>
		/// Defines the sorting of timeline points.
		/// </summary>
		public class TimelinePointSorter : IComparer<TimelinePoint>
		{
			public int Compare(TimelinePoint x, TimelinePoint y)
			{
				// Sorts by ascending time, e.g. 0.5 before 2; equal times compare as 0, and
				// List.Sort does not keep the order of such points.
				return x.time.CompareTo(y.time);
			}
		}


		/// <summary>
		/// Allows to continue with a node after a delay.
		/// </summary>
		public class ContinueNode
		{
			/// <summary>
			/// The node that will be continued.
			/// </summary>
			public BaseSchematicNode node;

			/// <summary>
			/// The time at which the node should continue.
			/// </summary>
			public float time = 0;


			/// <summary>
			/// Allows to continue with a node after a delay.
			/// </summary>
			public ContinueNode()
			{
			}

			/// <summary>
			/// Allows to continue with a node after a delay.
			/// </summary>
			/// <param name="t"> The time in seconds. </param>
			/// <param name="n"> The node. </param>
			public ContinueNode(float t, BaseSchematicNode n)
			{
				this.time = t;
				this.node = n;
			}

			/// <summary>
			/// Updates the time and continues with the node if the time has run out.
			/// </summary>
			/// <param name="delta"> The delta time. </param>
			/// <param name="schematic"> The active schematic instance. </param>
			/// <returns> True if the node has been continued. </returns>
			public bool DoContinue(float delta, Schematic schematic)
			{
				// The delay counts down by delta on each call; e.g. time 1 with delta 0.4 gives
				// 0.6, then 0.2, then -0.2, and the node continues on the third call.
				this.time -= delta;
				if (time <= 0)
				{
					this.node.Continue(schematic);
					// After this returns true the time stays at or below 0, so any further call
					// would continue the node again; the caller must drop the entry once it
					// returns true.
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Defines a choice option.
		/// </summary>
		public class ChoiceOption : BaseData
		{
			/// <summary>
			/// The index of the next element.
			/// </summary>
			[EditorInfo(hide = true)]
			public int next = -1;

			/// <summary>
			/// The choice text/icon for each language.
			/// </summary>
			[EditorInfo(titleLabel = "Choice Text/Icon"), EditorArray(foldout = true, languageFoldout = true, dataType = DataType.ChoiceLanguageContent)]
			public ChoiceLanguageContent[] content = ArrayHelper.CreateArray<ChoiceLanguageContent>(Maki.Languages.Count);

			/// <summary>
			/// Show the inactive choice button if it isn't available due to the defined conditions.
			/// </summary>
			[EditorHelp("Show Inactive", "Show the inactive choice button if it isn't available due to the defined conditions.\nIf disabled, the inactive choice will not be displayed.")]
			public bool showInactive = false;

			/// <summary>
			/// Defines a custom skin for the choice.
			/// </summary>
			[EditorInfo(titleLabel = "Custom Skin", separator = true)]
			public CustomChoiceSkin customSkin = new CustomChoiceSkin();


			/// <summary>
			/// A variable condition decides if the choice is available.
			/// </summary>
			[EditorHelp("Use Condition", "A variable condition is used to decide if this choice is available."), EditorInfo(titleLabel = "Variable Conditions", separator = true)]
			public bool useCondition = false;

			/// <summary>
			/// The variable condition.
			/// </summary>
			[EditorLayout("useCondition", true, endCheckGroup = true, autoInit = true)]
			public SchematicVariableCondition condition;


			/// <summary>
			/// Defines a choice option.
			/// </summary>
			public ChoiceOption()
			{
			}

			/// <summary>
			/// Checks if the variable condition is met.
			/// </summary>
			/// <returns> True if the condition is met or no condition is used. </returns>
			public bool Available(Schematic schematic)
			{
				// Without useCondition the option is always available, and condition is never
				// read.
				if (this.useCondition)
				{
					return this.condition.CheckVariables(schematic);
				}
				else return true;
			}

			/// <summary>
			/// Returns the specific content.
			/// </summary>
			/// <param name="schematic"> The current Schematic instance. </param>
			/// <param name="actorID"> The actor identifier. </param>
			/// <returns> The specific content. </returns>
			public ChoiceContent GetContent(Schematic schematic, int actorID)
			{
				// The content is picked by the current language index, so the array needs an entry
				// for every index Maki.Game.Language can hold; it is sized from
				// Maki.Languages.Count when the option is created.
				ChoiceContent choice = this.content[Maki.Game.Language].GetChoiceContent(schematic, actorID);
				// The custom skin is applied to the freshly built content, so the returned content
				// already carries it.
				this.customSkin.SetSkin(choice);
				return choice;
			}
		}
	}
}
