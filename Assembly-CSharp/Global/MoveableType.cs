// The moving parts of the hero message box: the four portraits (their count is Message_Portrait_Max) and the boxes.
public enum MoveableType
{
    Message_Portrait_Left = 0,
    Message_Portrait_Right,
    Message_Portrait_Npc,
    Message_Portrait_Npc_Left,
    Message_Portrait_Max,
    Message_Box,
    Message_Box_Npc,
    Message_Box_Npc_Left,
}
