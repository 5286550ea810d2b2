/// <summary>One level of the agit's wood building (ndt/agit/agit_building_wood).</summary>
public class NrTableAgit_Building_Wood : NrTableAgit_Building_Production
{
}
