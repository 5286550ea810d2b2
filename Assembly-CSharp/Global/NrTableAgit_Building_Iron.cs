/// <summary>One level of the agit's iron building (ndt/agit/agit_building_iron).</summary>
public class NrTableAgit_Building_Iron : NrTableAgit_Building_Production
{
}
