/*
 * One option of a game option dialogue: a game setting (music, sound or global volume, their
 * mute states, the text speed), a custom global float variable, or an accept/cancel button. The
 * dialogue asks each option for its value input (a number field or button) when it opens, sets
 * the option to the input's value when it changes and resets the value of each option to the value
 * it had when its input was created when the dialogue is canceled.
 */
using UnityEngine;
using Makinom.UI;

namespace Makinom.Schematics
{
	public class GameOption : BaseData
	{
		[EditorHelp("Option Type", "Select which game option will be changed:\n" +
			"- Custom: A global float variable.\n" +
			"- Music/Sound/Global Volume: The volume (0-1).\n" +
			"- Text Speed: The text speed of dialogues.\n" +
			"- Mute Global/Music/Sound Volume: The mute state (0 = not muted, 1 = muted).\n" +
			"- Accept/Cancel: A button that accepts or cancels the dialogue.", "")]
		public GameOptionType type = GameOptionType.MusicVolume;

		[EditorHelp("Name", "The name of the option that is displayed.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] name = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

		[EditorHelp("Variable Key", "The key of the global float variable that is changed.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("type", GameOptionType.Custom)]
		public string variableKey = "";

		[EditorHelp("Minimum Value", "The minimum value of the variable.", "")]
		public float minValue = 0;

		[EditorHelp("Maximum Value", "The maximum value of the variable.", "")]
		[EditorLayout(endCheckGroup = true)]
		public float maxValue = 1;

		[EditorHelp("Maximum Text Speed", "The highest text speed that can be selected.", "")]
		[EditorLayout("type", GameOptionType.TextSpeed, endCheckGroup = true)]
		public int maxTextSpeed = 10;

		[EditorInfo(separator = true)]
		public NumberInputSettings numberInput = new NumberInputSettings();


		// the value when the input was created (used by ResetValue)
		private float startValue = 0;

		public GameOption()
		{
		}

		private string Name
		{
			get
			{
				int language = Maki.Game.Language;
				if(this.name == null || this.name.Length == 0)
				{
					return "";
				}
				return language >= 0 && language < this.name.Length && this.name[language] != null ?
					this.name[language] : this.name[0];
			}
		}

		/// <summary>
		/// The option's current value (volumes 0-1, mute states 0/1).
		/// </summary>
		private float GetValue()
		{
			if(GameOptionType.Custom == this.type)
			{
				return Maki.Game.Variables.GetFloat(this.variableKey);
			}
			else if(GameOptionType.MusicVolume == this.type)
			{
				return Maki.Audio.MusicVolume;
			}
			else if(GameOptionType.SoundVolume == this.type)
			{
				return Maki.Audio.SoundVolume;
			}
			else if(GameOptionType.GlobalVolume == this.type)
			{
				return Maki.Audio.GlobalVolume;
			}
			else if(GameOptionType.TextSpeed == this.type)
			{
				return Maki.Game.TextSpeed;
			}
			else if(GameOptionType.MuteGlobalVolume == this.type)
			{
				return Maki.Audio.MuteGlobalVolume ? 1 : 0;
			}
			else if(GameOptionType.MuteMusicVolume == this.type)
			{
				return Maki.Audio.MuteMusicVolume ? 1 : 0;
			}
			else if(GameOptionType.MuteSoundVolume == this.type)
			{
				return Maki.Audio.MuteSoundVolume ? 1 : 0;
			}
			return 0;
		}

		/// <summary>
		/// Sets the option to a value.
		/// </summary>
		private void SetValue(float value)
		{
			if(GameOptionType.Custom == this.type)
			{
				Maki.Game.Variables.Set(this.variableKey, Mathf.Clamp(value, this.minValue, this.maxValue));
			}
			else if(GameOptionType.MusicVolume == this.type)
			{
				Maki.Audio.MusicVolume = Mathf.Clamp01(value);
			}
			else if(GameOptionType.SoundVolume == this.type)
			{
				Maki.Audio.SoundVolume = Mathf.Clamp01(value);
			}
			else if(GameOptionType.GlobalVolume == this.type)
			{
				Maki.Audio.GlobalVolume = Mathf.Clamp01(value);
			}
			else if(GameOptionType.TextSpeed == this.type)
			{
				Maki.Game.TextSpeed = Mathf.RoundToInt(value);
			}
			else if(GameOptionType.MuteGlobalVolume == this.type)
			{
				Maki.Audio.MuteGlobalVolume = value != 0;
			}
			else if(GameOptionType.MuteMusicVolume == this.type)
			{
				Maki.Audio.MuteMusicVolume = value != 0;
			}
			else if(GameOptionType.MuteSoundVolume == this.type)
			{
				Maki.Audio.MuteSoundVolume = value != 0;
			}
		}

		/// <summary>
		/// A new value input showing the option's current value: a float field for volumes and the
		/// custom variable, an int field for the text speed and mute states, a button for accept and
		/// cancel.
		/// </summary>
		public BaseValueInput GetValueInput(Schematic schematic)
		{
			this.startValue = this.GetValue();
			if(GameOptionType.Accept == this.type || GameOptionType.Cancel == this.type)
			{
				return new ButtonValueInput(this.Name);
			}
			else if(GameOptionType.Custom == this.type)
			{
				return new FloatValueInput(this.startValue, this.minValue, this.maxValue, this.Name, this.numberInput);
			}
			else if(GameOptionType.TextSpeed == this.type)
			{
				return new IntValueInput((int)this.startValue, 0, this.maxTextSpeed, this.Name, this.numberInput);
			}
			else if(GameOptionType.MuteGlobalVolume == this.type ||
				GameOptionType.MuteMusicVolume == this.type ||
				GameOptionType.MuteSoundVolume == this.type)
			{
				return new IntValueInput((int)this.startValue, 0, 1, this.Name, this.numberInput);
			}
			return new FloatValueInput(this.startValue, 0, 1, this.Name, this.numberInput);
		}

		/// <summary>
		/// Sets the option to the value of its input.
		/// </summary>
		public void SetNewValue(Schematic schematic, BaseValueInput input)
		{
			if(input is FloatValueInput)
			{
				this.SetValue(((FloatValueInput)input).value);
			}
			else if(input is IntValueInput)
			{
				this.SetValue(((IntValueInput)input).value);
			}
		}

		/// <summary>
		/// Sets the option back to the value it had when its input was created.
		/// </summary>
		public void ResetValue(Schematic schematic)
		{
			if(GameOptionType.Accept != this.type && GameOptionType.Cancel != this.type)
			{
				this.SetValue(this.startValue);
			}
		}
	}
}
