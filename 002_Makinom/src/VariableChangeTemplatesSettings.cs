/*
 * Supplies the variable change template list from the project asset; when the list is empty, one
 * default template named None is added before real IDs are set.
 */
namespace Makinom{
public class VariableChangeTemplatesSettings : BaseListSettings<VariableChangeTemplate>
{
	public VariableChangeTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new VariableChangeTemplate[]{new VariableChangeTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override VariableChangeTemplate CreateNew(string name)
	{
		return new VariableChangeTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "variableChangeTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.Variable_Change_Template;
		}
	}
}
}
