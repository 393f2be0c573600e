/*
 * Tests whether any collider lies inside a capsule, sphere, rectangle, circle or point, and
 * continues the schematic on the success or the failure connection. Execute evaluates the
 * configured values for the chosen shape and runs the matching Physics or Physics2D query. For
 * every object it accepts, it calls Use, which can swap the object for its root or a child before
 * making it the selected object or feeding it into a selected data change. CheckCollider2D handles
 * the multi-result 2D queries, applying the single-object rule, the optional filter and the
 * stop-after-first rule. SetData runs when the node's settings are loaded and remaps an
 * 'objectChange' entry onto useObjectChange and dataChange.
 */
using Makinom;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Checks if any colliders overlap a 3D or 2D shape.
    /// </summary>
    [EditorHelp("Check Shape", "Checks if any colliders overlap a shape."
        + "\nThe overlapped game objects can also be used as the  selected object, or change selected data (except when using a capsule shape)."
        + "\nIf a collider overlaps the shape, 'Success' will be executed, otherwise 'Failed'."
        + "\nCapsule ans sphere shapes use 'Collider' components. Area, circle and point shapes use 'Collider2D'.", "")]
    [NodeInfo(new string[] { "Game Object/Raycast", "Check/Game Object" })]
    public class CheckShapeNode : BaseSchematicCheckNode
    {
        // The capsule fields are shown only while shapeType is Capsule3D, and each shape's field
        // group works the same way, so values for the other shapes are kept but ignored by
        // Execute.
        [EditorInfo(separator = true, titleLabel = "Point 1", label = "The centre of the sphere at the start of the capsule.")]
        [EditorLayout("shapeType", ShapeCheckType.Capsule3D, autoInit = true)]
        public SchematicVector3 capsulePoint1;

        [EditorInfo(separator = true, titleLabel = "Point 2", label = "The centre of the sphere at the end of the capsule.")]
        [EditorLayout(autoInit = true)]
        public SchematicVector3 capsulePoint2;

        [EditorHelp("Radius", "The radius of the capsule.", "")]
        [EditorInfo(separator = true, titleLabel = "Radius")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat capsuleRadius;
        

        [EditorInfo(separator = true, titleLabel = "Origin", label = "The center of the sphere.")]
        [EditorLayout("shapeType", ShapeCheckType.Sphere3D, autoInit = true)]
        public SchematicVector3 sphereOrigin;

        [EditorHelp("Radius", "The radius of the sphere.", "")]
        [EditorInfo(separator = true, titleLabel = "Radius")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat sphereRadius;
        
        [EditorInfo(separator = true, titleLabel = "Point A",
            label = "One corner of the rectangle.\nIgnores the Z-axis.")]
        [EditorLayout("shapeType", ShapeCheckType.Area2D, autoInit = true)]
        public SchematicVector3 areaPointA;

        [EditorInfo(separator = true, titleLabel = "Point B", 
            label = "Diagonally opposite corner of the rectangle.\nIgnores the Z-axis.")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicVector3 areaPointB;

        [EditorInfo(separator = true, titleLabel = "Origin", 
            label = "The point in 2D space where the shape originates.\nIgnores the Z-axis.")]
        [EditorLayout("shapeType", ShapeCheckType.Circle2D, autoInit = true)]
        public SchematicVector3 circleOrigin;

        [EditorHelp("Radius", "The radius of the shape.", "")]
        [EditorInfo(separator = true, titleLabel = "Radius")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat circleRadius;

        [EditorInfo(separator = true, titleLabel = "Point",
            label = "A point in world space.\nIgnores the Z-axis.")]
        [EditorLayout("shapeType", ShapeCheckType.Point2D, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 point;

        // Only consulted in CheckCollider2D, and only when useFilter is true.
        [EditorInfo(endFoldout = true, endFolds = 2)]
        [EditorLayout("useFilter", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public GameObjectFilter filter;

        // Read by Use when useObjectChange is SelectedData; SetData may replace it with a new
        // instance.
        [EditorLayout("useObjectChange", UsedObjectChange.SelectedData, endCheckGroup = true, autoInit = true)]
        public SchematicSelectedDataChange dataChange;


        // Picks the single branch Execute runs, so only the fields of that shape are evaluated.
        [EditorHelp("Shape", "Select the shape that will be checked:"
            + "\n- Capsule 3D: Checks if colliders are within a capsule shape (uses 'Collider')."
            + "\n- Sphere 3D: Checks if colliders are within a sphere shape (uses 'Collider')."
            + "\n- Area 2D: Checks if colliders fall within an area (uses 'Collider2D')."
            + "\n- Circle 2D: Checks if colliders fall within a circle (uses 'Collider2D')."
            + "\n- Point 2D: Checks if colliders overlap a point in space (uses 'COllider2D').", "")]
        [EditorInfo("Shape Settings", "Define shape that will be used.", "")]
        public ShapeCheckType shapeType = ShapeCheckType.Capsule3D;

        // Only the 2D shapes read this flag. When it is true, or when useFilter is on, the 'All'
        // query variant is used and CheckCollider2D does not stop after the first accepted object.
        // The sphere shape visits every overlap whenever a hit object is used.
        [EditorHelp("Check All", "Use all game objects overlapping the shape."
            + "\nIf disabled, only the first game object overlapping the shape will be used.", "")]
        [EditorLayout(new string[] { "shapeType", "shapeType", "shapeType" }, new object[] { ShapeCheckType.Area2D, ShapeCheckType.Circle2D, ShapeCheckType.Point2D }
            , needed = Needed.Specific, endCheckGroup = true)]
        public bool all = false;
        
        // Applies to the sphere overlap loop and to CheckCollider2D: an object that was already
        // accepted is skipped. With colliders on objects A, A, B, only A and B are used; when this
        // is false, A is used twice.
        [EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to having multiple colliders, only the first appearance will be used."
            + "\nIf disabled, game objects can be found multiple times.", "")]
        [EditorLayout("all", true, endCheckGroup = true)]
        public bool singleObjects = true;

        // Evaluated as a float and cast to int before being passed to the physics query as the
        // layer mask bit field.
        [EditorHelp("Layer Mask", "The layer mask used for the check.", "")]
        [EditorInfo(separator = true, titleLabel = "Layer Mask")]
        public SchematicFloat layerMask = new SchematicFloat(typeof(SchematicFloat_LayerMaskType));

        // Together with maxDepth it limits the 2D queries by Z position; the negative and positive
        // infinity defaults mean there is no depth limit.
        [EditorHelp("Minimum Depth", "Only include objects with a Z coordinate (depth) greater than this value.", "")]
        [EditorInfo(separator = true, titleLabel = "Minimum Depth")]
        [EditorLayout(new string[] { "shapeType", "shapeType", "shapeType" }, new object[] { ShapeCheckType.Area2D, ShapeCheckType.Circle2D, ShapeCheckType.Point2D }
            , needed = Needed.Specific)]
        public SchematicFloat minDepth = new SchematicFloat(typeof(SchematicFloat_NegativeInfinityType));

        [EditorHelp("Maximum Depth", "Only include objects with a Z coordinate (depth) less than this value.", "")]
        [EditorInfo(separator = true, titleLabel = "Maximum Depth")]
        [EditorLayout(endCheckGroup = true)]
        public SchematicFloat maxDepth = new SchematicFloat(typeof(SchematicFloat_InfinityType));

        // Turning this on forces the 'All' query variant even when 'all' is off. That lets
        // CheckCollider2D keep looking past overlaps that fail the filter until one passes.
        [EditorHelp("Use Filter", "Filter the game objects that where found."
            + "\nYou can filter them by name, tag and attached components, and you can optionally exclude defined game objects.", "")]
        [EditorInfo("Filter Game Objects", "You can optionally filter the found game objects and exclude defined game objects.", "")]
        [EditorLayout(new string[] { "shapeType", "shapeType", "shapeType" }, new object[] { ShapeCheckType.Area2D, ShapeCheckType.Circle2D, ShapeCheckType.Point2D }
            , needed = Needed.Specific)]
        public bool useFilter = false;
        
        // The capsule branch never calls Use, so this setting has no effect there. For the sphere,
        // None selects the boolean CheckSphere test, and any other value selects the OverlapSphere
        // loop.
        [EditorHelp("Use Hit Object", "Select what the hit game object will be used for:"
            + "\n- None: Nothing."
            + "\n- Selected Data: The hit game object will be used to change selected data."
            + "\n- Selected Object: The hit game object will be the new selected object.", "")]
        [EditorInfo("Hit Game Object", "Define if the hit game object is used to change the object selection or local/global data.", "")]
        [EditorLayout("shapeType", ShapeCheckType.Capsule3D, elseCheckGroup = true, setDefault = true, defaultValue = UsedObjectChange.None)]
        public UsedObjectChange useObjectChange = UsedObjectChange.None;

        // Applied in Use before pathToChild, so the child path is resolved from the root.
        [EditorHelp("Use Root", "The hit game object's root will be used."
            + "\nIf 'Path to Child' is used, the child will be searched from the root.", "")]
        [EditorLayout("useObjectChange", UsedObjectChange.None, elseCheckGroup = true)]
        public bool useRoot = false;

        // An empty string skips the child lookup in Use.
        [EditorHelp("Path to Child", "A child object of the hit game object is used.", "")]
        [EditorInfo(endFoldout = true, expandWidth = true)]
        [EditorLayout(endCheckGroup = true, endGroups = 2)]
        public string pathToChild = "";


        // After the base settings load, an 'objectChange' int entry, if present, is read into
        // useObjectChange and remapped. A stored SelectedData becomes SelectedObject. Any other
        // non-None value becomes SelectedData with a new dataChange: its origin is File when the
        // stored value was SelectedObject and Local otherwise, its key comes from the 'objectKey'
        // sub-data, and its change type comes from 'changeType'. A stored None stays None.
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            
            if (data.Contains<int>("objectChange"))
            {
                data.Get<UsedObjectChange>("objectChange", ref useObjectChange);
                
                if (useObjectChange != UsedObjectChange.None)
                {
                    if (useObjectChange == UsedObjectChange.SelectedData)
                    {
                        useObjectChange = UsedObjectChange.SelectedObject;
                    }
                    else
                    {
                        dataChange = new SchematicSelectedDataChange();
                        // The old selected object and file origins are the schematic's local
                        // selected data now.
                        dataChange.selectedData.origin = SelectedDataOrigin.Local;
                        useObjectChange = UsedObjectChange.SelectedData;

                        dataChange.selectedData.key.SetData(data.GetFile("objectKey"));

                        data.Get<ListChangeType>("changeType", ref dataChange.changeType);
                    }
                }
            }
        }
        
		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
            // Set by whichever shape branch runs; it decides between next and nextFail at the end.
            bool found = false;
            
            
            if ( shapeType == ShapeCheckType.Capsule3D )
            {
                // The capsule only reports whether anything overlaps, and no object is passed to
                // Use.
                if ( Physics.CheckCapsule(capsulePoint1.GetValue(schematic), capsulePoint2.GetValue(schematic),
                    capsuleRadius.GetValue(schematic), (int)layerMask.GetValue(schematic) ))
                {
                    found = true;
                }
            }
            else if (ShapeCheckType.Sphere3D == shapeType)
            {
                // Without a hit object use, the boolean test is enough to decide success.
                if (useObjectChange == UsedObjectChange.None)
                {
                    if (Physics.CheckSphere(sphereOrigin.GetValue(schematic), sphereRadius.GetValue(schematic), (int)layerMask.GetValue(schematic)))
                        found = true;
                }
                else
                {
                    // Every overlapping collider is visited regardless of 'all', since that flag
                    // is only read for the 2D shapes.
                    Collider[] objects = Physics.OverlapSphere(sphereOrigin.GetValue(schematic), sphereRadius.GetValue(schematic), (int)layerMask.GetValue(schematic));
                    
                    // The pooled list records the objects already used and is handed back to the
                    // pool after the loop.
                    System.Collections.Generic.List<GameObject> singleObjectList = Maki.Pooling.GameObjectLists.Get();
                    
                    for (int i = 0; i < objects.Length; i++)
                    {
                        if (!singleObjects || !singleObjectList.Contains(objects[i].gameObject))
                        {
                            singleObjectList.Add(objects[i].gameObject);
                            
                            // Use runs before found is set, so the !found it forwards is true only
                            // for the first object and false for all later ones.
                            Use(objects[i].gameObject, schematic, ref found);

                            found = true;
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(singleObjectList);
                }
            }
            else if (ShapeCheckType.Area2D == shapeType)
            {
                // The 'All' query is needed whenever several results may be used, or when the
                // first result might be rejected by the filter.
                if (all || useFilter)
                {
                    CheckCollider2D(schematic, ref found, Physics2D.OverlapAreaAll(areaPointA.GetValue(schematic), areaPointB.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic)));
                }
                else
                {
                    // The single-result query returns null when nothing overlaps, which leaves
                    // found false.
                    Collider2D collider2D = Physics2D.OverlapArea(areaPointA.GetValue(schematic), areaPointB.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic));


                    if (collider2D != null)
                    {
                        Use(collider2D.gameObject, schematic, ref found);
                        found = true;
                    }
                }
            }
            else if (ShapeCheckType.Circle2D == shapeType)
            {
                if (all || useFilter)
                {
                    CheckCollider2D(schematic, ref found, Physics2D.OverlapCircleAll(circleOrigin.GetValue(schematic), circleRadius.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic)));
                }
                else
                {
                    Collider2D collider2D = Physics2D.OverlapCircle(circleOrigin.GetValue(schematic), circleRadius.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic));


                    if (collider2D != null)
                    {
                        Use(collider2D.gameObject, schematic, ref found);
                        found = true;
                    }
                }
            }
            else if (ShapeCheckType.Point2D == shapeType)
            {
                if (all || useFilter)
                {
                    CheckCollider2D(schematic, ref found, Physics2D.OverlapPointAll(point.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic)));
                }
                else
                {
                    Collider2D collider2D = Physics2D.OverlapPoint(point.GetValue(schematic), (int)layerMask.GetValue(schematic),
                        minDepth.GetValue(schematic), maxDepth.GetValue(schematic));


                    if (collider2D != null)
                    {
                        Use(collider2D.gameObject, schematic, ref found);
                        found = true;
                    }
                }
            }


            // If an object was found: Success. Otherwise: Fail.
            if (found)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
		}
        
        /// <summary>
        /// Checks for colliders contained in the results of a 2D physics check.
        /// </summary>
        private void CheckCollider2D(Schematic schematic, ref bool found, Collider2D[] collider)
        {
                // Walks the 2D query results in order and accepts a collider's game object only if
                // it has not been accepted yet (when singleObjects is on) and it passes the filter
                // (when useFilter is on). Each accepted object goes through Use and sets found,
                // and unless 'all' is set, the first accepted object ends the loop. Objects
                // rejected by the filter are not recorded, so each of their other colliders is
                // tested again.
                System.Collections.Generic.List<GameObject> singleObjectList = Maki.Pooling.GameObjectLists.Get();
                
                for (int i = 0; i < collider.Length; i++)
                {
                    if (!singleObjects || !singleObjectList.Contains(collider[i].gameObject))
                    {    
                        // Example: with useFilter on and all off, results X (fails the filter)
                        // then Y (passes) make Y the only object used.
                        if (!useFilter || filter.Check(collider[i].gameObject, schematic))
                        {
                            singleObjectList.Add(collider[i].gameObject);

                            Use(collider[i].gameObject, schematic, ref found);

                            found = true;

                            if (!all)
                                break;
                        }
                    }
                }

                // The list goes back to the pool on every path out of the loop, including after
                // the break.
                Maki.Pooling.GameObjectLists.Add(singleObjectList);
        }

        // Resolves the final target, root first and then the child path, and applies it according
        // to useObjectChange; None changes nothing. found is only read here, and dataChange.Change
        // receives !found, which is true only on the first call of a check.
        private void Use(GameObject gameObject, Schematic schematic, ref bool found)
        {
            if (useRoot)
                gameObject = gameObject.transform.root.gameObject;

            if (pathToChild != "")
                gameObject = TransformHelper.GetChildObject(pathToChild, gameObject);

            if (UsedObjectChange.SelectedData == useObjectChange)
            {
                dataChange.Change(gameObject, schematic, !found);
            }
            else if (UsedObjectChange.SelectedObject == useObjectChange)
            {
                // GetComponent returns null when the object has no SelectableObject, in which case
                // Selected is set to null.
                Maki.Game.Interactions.Selected = gameObject.GetComponent<Behaviours.SelectableObject>();
            }
        }

        /// <summary>
        /// Gets a small info string that is shown behind the node name in the editor.
        /// </summary>
        /// <returns>The node details.</returns>
        public override string GetNodeDetails()
        {
            // Shows the enum name, for example Circle2D, next to the node title.
            return shapeType.ToString();
        }

        /// <summary>
        /// Gets the color of the node in the editor.
        /// </summary>
        /// <value>The editor color.</value>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
