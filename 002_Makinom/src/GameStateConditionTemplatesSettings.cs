/*
 * Supplies the project's game state condition template list, loaded from the project asset; an
 * empty list gets one default entry named None before real IDs are set.
 */
namespace Makinom{
public class GameStateConditionTemplatesSettings : BaseListSettings<GameStateConditionTemplate>
{
	public GameStateConditionTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new GameStateConditionTemplate[]{new GameStateConditionTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override GameStateConditionTemplate CreateNew(string name)
	{
		return new GameStateConditionTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "gameStateConditionTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.GameState_Condition_Template;
		}
	}
}
}
