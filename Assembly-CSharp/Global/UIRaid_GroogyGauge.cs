/// <summary>The raid boss's groggy gauge ("Groogy_Gauge") shown over a raid battle; the battle screens close it
/// when the battle ends or another battle screen takes over.</summary>
public class UIRaid_GroogyGauge : UIForm
{
}
