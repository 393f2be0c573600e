/*
 * Stores a game state condition under a name so that it can be reused by picking its template ID.
 */
namespace Makinom {
	public class GameStateConditionTemplate : BaseIndexData {
		[EditorHelp("Name", "The name of the game state condition template.", "")]
		[EditorInfo("Template Settings", "Define the name of this game state condition template.", "", endFoldout = true, expandWidth = true)]
		public string name = "";
		
		/// <summary>
		/// The field initializer makes sure a new template always has a condition to check, even
		/// before anything is set.
		/// </summary>
		[EditorInfo("Game State Condition", "Define the game state conditions of this template.\nYou can use this template in other game state conditions, e.g. in machine components and nodes.", "", endFoldout = true)]
		public GameStateCondition condition = new GameStateCondition();
		
		public GameStateConditionTemplate ()
		{
		}
		
		public GameStateConditionTemplate (string name)
		{
			this.name = name;
		}
		
		public override string Name {
			get {
				return name;
			}
		}
		
		/// <summary>
		/// Returns the result of the stored condition, so a template with no checks passes.
		/// </summary>
		public bool Check()
		{
			return condition.Check();
		}
	}
}
