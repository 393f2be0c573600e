/*
 * A named template that holds a machine component setup, so the setup can be stored under a name
 * and picked by index.
 */
using Makinom.Schematics;

namespace Makinom {
	public class MachineTemplate : BaseIndexData {
		[EditorHelp("Name", "The name of the template.", "")]
		[EditorInfo("Machine Template Settings", "Define the name of the machine template.", "", endFoldout = true, expandWidth = true)]
		public string name = "";
		public MachineComponentSetup machineSetup = new MachineComponentSetup();
		public MachineTemplate ()
		{
		}
		public MachineTemplate (string name)
		{
			this.name = name;
		}
		/// <summary>
		/// The name field is returned as it is, so an empty name gives an empty string.
		/// </summary>
		public override string Name {
			get {
				return name;
			}
		}
	}
}
