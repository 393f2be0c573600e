/*
 * Describes a distance limit and tests objects against it. RangeValue holds the editable settings,
 * whose range and threshold are FloatValues resolved per DataCall, and GetRange evaluates them
 * once and returns a plain Range. Range then checks a user and target, or a position and target,
 * for being in or out of range after flattening ignored axes, and can report the measured distance
 * through a ref parameter. InRange shrinks the limit by the threshold and OutOfRange widens it by
 * the same amount, which leaves a band where neither check holds.
 */
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Defines a range value.
    /// </summary>
    [System.Serializable]
    public class RangeValue : BaseData
    {
        /// <summary>
        /// RangeValue with no range, i.e. Infinity.
        /// </summary>
        public static RangeValue Infinity = new RangeValue(Mathf.Infinity);
        
        /// <summary>
        /// The range.
        /// </summary>
        [EditorHelp("Range", "The range in world units.")]
        [EditorLimit(0f, false)]
        public FloatValue rangeValue = new FloatValue(5f);

        /// <summary>
        /// Set to true if the target distance should be ignored on a certain axis, e.g. height.
        /// </summary>
        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.")]
        public AxisBool ignoreDistance = new AxisBool();

        /// <summary>
        /// The threshold for a smoother range check. Negative values invert the threshold.
        /// </summary>
        [EditorHelp("Threshold", "The threshold is used for a smoother range check.\nIn range is 'range - threshold', out of range is 'range + threshold'.\nUse a negative value to invert the threshold.")]
        public FloatValue thresholdValue = new FloatValue();
        
        /// <summary>
        /// Keeps the field defaults: a range of 5 world units, no ignored axes and the threshold's
        /// default FloatValue.
        /// </summary>
        public RangeValue()
        {
        }
        
        /// <summary>
        /// Sets only the range, and threshold and ignored axes keep their defaults. The static
        /// Infinity instance is built this way with Mathf.Infinity, so any finite distance passes
        /// its InRange check as long as the threshold evaluates to a finite number.
        /// </summary>
        public RangeValue(float range)
        {
            this.rangeValue = new FloatValue(range);
        }
        
        /// <summary>
        /// Fixed numbers are wrapped in new FloatValues, and each flag is written into the
        /// ignoreDistance field one axis at a time.
        /// </summary>
        public RangeValue(float range, float threshold, bool ignoreXDistance, bool ignoreYDistance, bool ignoreZDistance)
        {
            this.rangeValue = new FloatValue(range);
            this.thresholdValue = new FloatValue(threshold);
            this.ignoreDistance.x = ignoreXDistance;
            this.ignoreDistance.y = ignoreYDistance;
            this.ignoreDistance.z = ignoreZDistance;
        }
        
        public override void SetData(DataObject data)
        {
            // The base data is loaded first, so the plain keys below can overwrite the fields
            // afterwards.
            base.SetData(data);
            
            // A plain float 'range' key replaces rangeValue with a fixed FloatValue. The
            // 'threshold' key is read into the same local and wrapped the same way.
            if (data.Contains<float>("range"))
            {
                float value = 0f;
                data.Get<float>("range", ref value);
                this.rangeValue = new FloatValue(value);
                value = 0f;
                data.Get<float>("threshold", ref value);
                this.thresholdValue = new FloatValue(value);
            }
            
            // Only the Y flag is read from a plain bool key here, and X and Z keep whatever they
            // already held.
            if (data.Contains<bool>("ignoreYDistance"))
            {
                data.Get<bool>("ignoreYDistance", ref this.ignoreDistance.y);
            }
        }
        
        /// <summary>
        /// Gets the Range.
        /// </summary>
        /// <returns></returns>
        public Range GetRange(DataCall call)
        {
            // Both FloatValues are evaluated with the given call at this moment, so the returned
            // Range holds fixed numbers. For example, range 5 and threshold 1 give a Range that
            // admits distances up to 4 and reports out of range from 6.
            return new Range(this.rangeValue.GetValue(call), this.ignoreDistance, this.thresholdValue.GetValue(call));
        }
        
        public override string ToString()
        {
            // Only the range appears in the text, and the threshold and ignored axes are left out.
            return this.rangeValue.ToString();
        }
    }

    /// <summary>
    /// Defines a range.
    /// </summary>
    public class Range
    {
        /// <summary>
        /// The range in world units.
        /// </summary>
        private float range = 5f;
        
        /// <summary>
        /// Set to true if the target distance should be ignored on a certain axis, e.g. height.
        /// </summary>
        private AxisBool ignoreDistance = new AxisBool();
        
        /// <summary>
        /// The threshold for a smoother range check. Negative values invert the threshold.
        /// </summary>
        private float threshold = 0f;

        /// <summary>
        /// Defaults to a 5 unit range with no threshold and no ignored axes.
        /// </summary>
        public Range()
        {
        }
        
        /// <summary>
        /// Constructs a new range.
        /// </summary>
        /// <param name="range">in world units</param>
        public Range(float range, AxisBool ignoreDistance, float threshold)
        {
            // Values are stored as given, and nothing here clamps the range or the threshold.
            this.range = range;
            this.ignoreDistance = ignoreDistance;
            this.threshold = threshold;
        }
        
        /// <summary>
        /// Checks the range.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool Check(RangeCheckType type, GameObject user, GameObject target)
        {
            // Dispatches on the check type to the matching object-based check.
            if (RangeCheckType.InRange == type)
            {
                return this.InRange(user, target);
            }
            else if (RangeCheckType.OutOfRange == type)
            {
                return this.OutOfRange(user, target);
            }

            // Reached only for types other than InRange and OutOfRange: None always passes without
            // measuring anything, and any other value fails.
            return RangeCheckType.None == type;
        }

        /// <summary>
        /// Checks the range.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public bool Check(RangeCheckType type, GameObject user, GameObject target, ref float distance)
        {
            // Same dispatch, but the chosen check also writes the measured distance into distance.
            // For None, or when an object is null, distance is left untouched.
            if (RangeCheckType.InRange == type)
            {
                return this.InRange(user, target, ref distance);
            }
            else if (RangeCheckType.OutOfRange == type)
            {
                return this.OutOfRange(user, target, ref distance);
            }

            return RangeCheckType.None == type;
        }

        /// <summary>
        /// Checks the range.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="position"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool Check(RangeCheckType type, Vector3 position, GameObject target)
        {
            // Position form: the distance is measured from the target to the given point instead
            // of between two objects.
            if (RangeCheckType.InRange == type)
            {
                return this.InRange(position, target);
            }
            else if (RangeCheckType.OutOfRange == type)
            {
                return this.OutOfRange(position, target);
            }

            return RangeCheckType.None == type;
        }
        
        /// <summary>
        /// Checks the range.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="position"></param>
        /// <param name="target"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public bool Check(RangeCheckType type, Vector3 position, GameObject target, ref float distance)
        {
            // Combines the position form with the ref distance output, and None still returns true
            // without measuring.
            if (RangeCheckType.InRange == type)
            {
                return this.InRange(position, target, ref distance);
            }
            else if (RangeCheckType.OutOfRange == type)
            {
                return this.OutOfRange(position, target, ref distance);
            }

            return RangeCheckType.None == type;
        }

        /// <summary>
        /// Checks if the target is within range.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public bool InRange(GameObject user, GameObject target)
        {
            // A missing user or target counts as not in range, so a null object never passes.
            if (user != null && target != null)
            {
                // Work on a copy of the target's position, in which each ignored axis takes the
                // user's coordinate so that axis adds nothing to the distance. For example, user
                // (0,0,0) and target (3,10,4) with Y ignored give (3,0,4) and a distance of 5.
                Vector3 tmp = target.transform.position;
                
                if (this.ignoreDistance.x)
                {
                    tmp.x = user.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    tmp.y = user.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    tmp.z = user.transform.position.z;
                }
                
                // The threshold shrinks the limit: range 5 with threshold 1 passes only up to 4,
                // while threshold -1 stretches it to 6.
                return Vector3.Distance(user.transform.position, tmp) <= (this.range - this.threshold);
            }

            return false;
        }

        /// <summary>
        /// Checks if the target is within range.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <param name="distance">The current distance.</param>
        /// <returns></returns>
        public bool InRange(GameObject user, GameObject target, ref float distance)
        {
            if (user != null && target != null)
            {
                Vector3 tmp = target.transform.position;
                
                if (this.ignoreDistance.x)
                {
                    tmp.x = user.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    tmp.y = user.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    tmp.z = user.transform.position.z;
                }

                // The distance is written before the comparison, so callers get it whether or not
                // the check passes. On null input it keeps its previous value.
                distance = Vector3.Distance(user.transform.position, tmp);
                
                return distance <= (this.range - this.threshold);
            }

            return false;
        }
        
        /// <summary>
        /// Checks if the position is within range of target.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public bool InRange(Vector3 position, GameObject target)
        {
            // position is a Vector3 value, so overwriting its axes below changes only this local
            // copy and not the caller's vector.
            if (target != null)
            {
                // Here the ignored axes copy the target's coordinates into the position, the
                // reverse of the user/target overloads, with the same effect of removing that axis
                // from the distance.
                if (this.ignoreDistance.x)
                {
                    position.x = target.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    position.y = target.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    position.z = target.transform.position.z;
                }
                
                // Same limit as the object overload: the flattened distance must be at most range
                // minus threshold.
                return Vector3.Distance(target.transform.position, position) <= (this.range - this.threshold);
            }
            
            return false;
        }
        
        /// <summary>
        /// Checks if the position is within range of target.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="target">The target.</param>
        /// <param name="distance">The current distance.</param>
        /// <returns></returns>
        public bool InRange(Vector3 position, GameObject target, ref float distance)
        {
            if (target != null)
            {
                if (this.ignoreDistance.x)
                {
                    position.x = target.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    position.y = target.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    position.z = target.transform.position.z;
                }
                
                // Stored before comparing, so the caller sees the flattened distance even when the
                // check fails.
                distance = Vector3.Distance(target.transform.position, position);
                
                return distance <= (this.range - this.threshold);
            }
            
            return false;
        }
        
        /// <summary>
        /// Gets the distance between target and user.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <param name="ignoreDistance"></param>
        /// <returns></returns>
        public static float Distance(GameObject user, GameObject target, AxisBool ignoreDistance)
        {
            // Static helper that uses a caller-supplied axis mask instead of an instance's, with
            // no range or threshold involved.
            if (user != null && target != null)
            {
                Vector3 tmp = target.transform.position;
                
                if (ignoreDistance.x)
                {
                    tmp.x = user.transform.position.x;
                }
                
                if (ignoreDistance.y)
                {
                    tmp.y = user.transform.position.y;
                }
                
                if (ignoreDistance.z)
                {
                    tmp.z = user.transform.position.z;
                }
                
                return Vector3.Distance(user.transform.position, tmp);
            }

            // A missing object yields positive infinity, so comparisons of the form distance <=
            // limit fail for it when the limit is finite.
            return float.PositiveInfinity;
        }

        /// <summary>
        /// Checks if the target is out of range.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool OutOfRange(GameObject user, GameObject target)
        {
            // Null objects make this return false too, so a missing target is neither in range nor
            // out of range.
            if (user != null && target != null)
            {
                Vector3 tmp = target.transform.position;
                
                if (this.ignoreDistance.x)
                {
                    tmp.x = user.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    tmp.y = user.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    tmp.z = user.transform.position.z;
                }
                
                // The threshold widens the limit: range 5 with threshold 1 needs a distance of at
                // least 6. Together with InRange's limit of 4, distances between 4 and 6 satisfy
                // neither check. A negative threshold makes the two checks overlap instead: with
                // -1, InRange passes up to 6 and OutOfRange from 4.
                return Vector3.Distance(user.transform.position, tmp) >= (this.range + this.threshold);
            }

            return false;
        }

        /// <summary>
        /// Checks if the target is out of range.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <param name="distance">The current distance.</param>
        /// <returns></returns>
        public bool OutOfRange(GameObject user, GameObject target, ref float distance)
        {
            if (user != null && target != null)
            {
                Vector3 tmp = target.transform.position;
                
                if (this.ignoreDistance.x)
                {
                    tmp.x = user.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    tmp.y = user.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    tmp.z = user.transform.position.z;
                }
                
                // Recorded before the comparison, so the distance is available whether the result
                // is true or false.
                distance = Vector3.Distance(user.transform.position, tmp);
                
                return distance >= (this.range + this.threshold);
            }

            return false;
        }
        
        /// <summary>
        /// Checks if the position is out of range of target.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public bool OutOfRange(Vector3 position, GameObject target)
        {
            // Position form: ignored axes are flattened toward the target's coordinates on a local
            // copy, as in the position InRange.
            if (target != null)
            {
                if (this.ignoreDistance.x)
                {
                    position.x = target.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    position.y = target.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    position.z = target.transform.position.z;
                }
                
                // Uses the widened limit of range plus threshold, the counterpart of the position
                // InRange.
                return Vector3.Distance(target.transform.position, position) >= (this.range + this.threshold);
            }
            
            return false;
        }
        
        /// <summary>
        /// Checks if the position is out of range of target.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="target">The target.</param>
        /// <param name="distance">The current distance.</param>
        /// <returns></returns>
        public bool OutOfRange(Vector3 position, GameObject target, ref float distance)
        {
            if (target != null)
            {
                if (this.ignoreDistance.x)
                {
                    position.x = target.transform.position.x;
                }
                
                if (this.ignoreDistance.y)
                {
                    position.y = target.transform.position.y;
                }
                
                if (this.ignoreDistance.z)
                {
                    position.z = target.transform.position.z;
                }
                
                // Written before the comparison. On a null target the method returns false and
                // distance is left as it was.
                distance = Vector3.Distance(target.transform.position, position);
                
                return distance >= (this.range + this.threshold);
            }
            
            return false;
        }
    }
}
