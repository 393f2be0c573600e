using Makinom.Behaviours;
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Animation start settings.
    /// </summary>
    public class AnimationMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// The check type for the layer index.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if the layer index is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the layer index is between two defined values, including the values.\nRange exclusive checks if the layer index is between two defined values, excluding the values.\nApproximately checks if the layer index is similar to the defined value.")]
        [EditorLayout("checkLayerIndex", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public ValueCheck layerCheck;

        /// <summary>
        /// The check type for the break force.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if the break force is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the break force is between two defined values, including the values.\nRange exclusive checks if the break force is between two defined values, excluding the values.\nApproximately checks if the break force is similar to the defined value.")]
        [EditorLayout("checkBreakForce", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public ValueCheck breakForceCheck;

        /// <summary>
        /// The check type for the parameter.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if the parameter is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the parameter is between two defined values, including the values.\nRange exclusive checks if the parameter is between two defined values, excluding the values.\nApproximately checks if the parameter is similar to the defined value.")]
        [EditorLayout("checkParameter", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public ValueCheck parameterCheck;

        /// <summary>
        /// The string parameter that will be checked.
        /// </summary>
        [EditorHelp("String Value", "Define the value that will be used.")]
        [EditorLayout(endCheckGroup = true, endGroups = 2, autoInit = true)]
        public StringValue stringParameterValue;

        /// <summary>
        /// Starts before updating the internal IK system of an animator (OnAnimatorIK).
        /// </summary>
        [EditorHelp("Animator IK", "Starts before updating the internal IK system of an animator (OnAnimatorIK).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isAnimatorIK = false;

        /// <summary>
        /// Starts each frame after state machines and animations have been evaluated, but before 'Animator IK' (OnAnimatorMove).
        /// </summary>
        [EditorHelp("Animator Move", "Starts each frame after state machines and animations have been evaluated, but before 'Animator IK' (OnAnimatorMove).")]
        public bool isAnimatorMove = false;

        /// <summary>
        /// Starts when a joint attached to the game object breaks (OnJointBreak).
        /// </summary>
        [EditorHelp("Joint Break", "Starts when a joint attached to the game object breaks (OnJointBreak).")]
        public bool isJointBreak = false;

        /// <summary>
        /// Starts when receiving an animation event without any parameter, or for UI components when firing UnityEvents.
        /// </summary>
        [EditorHelp("Animation Event", "Starts when receiving an animation event without any parameter.\nCan also be used by UI components when firing UnityEvents.")]
        public bool isAnimationEvent = false;

        /// <summary>
        /// Starts when receiving an animation event with an int parameter, or for UI components when firing UnityEvents.
        /// </summary>
        [EditorHelp("Animation Event (int)", "Starts when receiving an animation event with an int parameter.\nCan also be used by UI components when firing UnityEvents.")]
        public bool isAnimationEventInt = false;

        /// <summary>
        /// Starts when receiving an animation event with an float parameter, or for UI components when firing UnityEvents.
        /// </summary>
        [EditorHelp("Animation Event (float)", "Starts when receiving an animation event with a float parameter.\nCan also be used by UI components when firing UnityEvents.")]
        public bool isAnimationEventFloat = false;

        /// <summary>
        /// Starts when receiving an animation event with an string parameter, or for UI components when firing UnityEvents.
        /// </summary>
        [EditorHelp("Animation Event (string)", "Starts when receiving an animation event with a string parameter.\nCan also be used by UI components when firing UnityEvents.")]
        public bool isAnimationEventString = false;

        /// <summary>
        /// Starts when used by UI components firing UnityEvents, using the game object parameter.
        /// </summary>
        [EditorHelp("UI Game Object", "Starts when used by UI components firing UnityEvents with a game object parameter.\nThe used game object will be the starting object of the machine.")]
        public bool isUIGameObject = false;

        /// <summary>
        /// Check the index of the layer the animation state.
        /// </summary>
        [EditorHelp("Check Layer Index", "Check the index of the layer the animation state.")]
        [EditorInfo(separator = true, titleLabel = "Check Layer Index")]
        [EditorLayout("isAnimatorIK", true)]
        public bool checkLayerIndex = false;

        /// <summary>
        /// Check the force that was applied to break a joint.
        /// </summary>
        [EditorHelp("Check Break Force", "Check the break force that was applied to the joint.")]
        [EditorInfo(separator = true, titleLabel = "Check Break Force")]
        [EditorLayout("isJointBreak", true)]
        public bool checkBreakForce = false;

        /// <summary>
        /// Check the animation event value, if any was set.
        /// </summary>
        [EditorHelp("Check Parameter", "Check the int/float parameter of the animation event.")]
        [EditorInfo(separator = true, titleLabel = "Check Int/Float Parameter")]
        [EditorLayout(new string[] { "isAnimationEventInt", "isAnimationEventFloat" }, new object[] { true, true }, needed = Needed.OneValid)]
        public bool checkParameter = false;

        /// <summary>
        /// Check the animation event string parameter, if any was set.
        /// </summary>
        [EditorHelp("Check Parameter", "Check the string parameter of the animation event.")]
        [EditorInfo(separator = true, titleLabel = "Check String Parameter")]
        [EditorLayout("isAnimationEventString", true)]
        public bool checkStringParameter = false;

        /// <summary>
        /// Check the string parameter.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The current value equals the defined value.\n- Starts With: The current value starts with the defined value.\n- Ends With: The current value ends with the defined value.\n- Contains: The current value contains the defined value.")]
        [EditorLayout("checkStringParameter", true)]
        public StringValueCheck stringParameterCheck = StringValueCheck.IsEqual;

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (isAnimatorIK && checkLayerIndex && data.Contains<int>("layerCheck"))
            {
                layerCheck = new ValueCheck();
                layerCheck.UpgradeFloatValue(data, "layerCheck", "layerValue", "layerValue2");
            }

            if (isJointBreak && checkBreakForce && data.Contains<int>("breakForceCheck"))
            {
                breakForceCheck = new ValueCheck();
                breakForceCheck.UpgradeFloatValue(data, "breakForceCheck", "breakForceValue", "breakForceValue2");
            }

            if ((isAnimationEventInt || isAnimationEventFloat) && checkParameter && data.Contains<int>("parameterCheck"))
            {
                parameterCheck = new ValueCheck();
                parameterCheck.UpgradeFloatValue(data, "parameterCheck", "parameterValue", "parameterValue2");
            }
        }

        /// <summary>
        /// Checks the layer index, if required.
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns>True/False.</returns>
        public bool CheckLayer(DataCall call, int layerIndex)
        {
            return !checkLayerIndex || layerCheck.Check(layerIndex, call);
        }

        /// <summary>
        /// Checks the break force, if required.
        /// </summary>
        /// <param name="breakForce"></param>
        /// <returns>True/False.</returns>
        public bool CheckBreakForce(DataCall call, float breakForce)
        {
            return !checkBreakForce || breakForceCheck.Check(breakForce, call);
        }

        /// <summary>
        /// Checks the int parameter, if required.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>True/False.</returns>
        public bool CheckIntParameter(DataCall call, int parameter)
        {
            return !checkParameter || parameterCheck.Check(parameter, call);
        }

        /// <summary>
        /// Checks the float parameter, if required.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>True/False.</returns>
        public bool CheckFloatParameter(DataCall call, float parameter)
        {
            return !checkParameter || parameterCheck.Check(parameter, call);
        }

        /// <summary>
        /// Checks the string parameter, if required.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>True/False.</returns>
        public bool CheckStringParameter(DataCall call, string parameter)
        {
            return !checkStringParameter || ValueHelper.CheckValue(parameter, stringParameterValue.GetValue(call), stringParameterCheck);
        }
    }
}
