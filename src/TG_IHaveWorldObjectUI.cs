/// <summary>
/// Lets an object report whether it has world UI and its name, and receive a world UI.
/// </summary>
public interface TG_IHaveWorldObjectUI
{
	bool HaveWorldUI();
	string GetObjectName();
	void SetWorldUI(TG_WorldObjectUI worldObjectUI);
}
