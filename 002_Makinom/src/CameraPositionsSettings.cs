/*
 * Holds the project's camera positions: after loading it adds a single Default entry if the list
 * is empty, then assigns IDs. CreateNew builds named entries, and the list is stored under
 * cameraPositions.
 */
using System;

namespace Makinom
{
	public class CameraPositionsSettings : BaseListSettings<CameraPosition>
	{
		public CameraPositionsSettings(ProjectAsset project)
		{
			LoadProject(project);

			if (0 == data.Length)
			{
				data = new CameraPosition[] {
					new CameraPosition("Default")
				};
			}

			SetRealIDs(data);
		}

		public override CameraPosition CreateNew(string name)
		{
			return new CameraPosition(name);
		}

		public override string Filename
		{
			get { return "cameraPositions"; }
		}

		public override object Type
		{
			get { return DataType.CameraPositionsSettings; }
		}
	}
}
