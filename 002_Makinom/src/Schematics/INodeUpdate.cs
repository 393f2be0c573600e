/*
 * Node contract: Tick takes a delta and a schematic and returns a bool, and both Tick and Failed
 * can set nextNode by reference.
 */
namespace Makinom.Schematics
{
	public interface INodeUpdate
	{
		bool Tick(float delta, Schematic schematic, ref int nextNode);
		void Failed(Schematic schematic, ref int nextNode);
	}
}
