// The client's input field: NGUI's, used where the keyboard moves the screen up (UIMovementInteractKeyboard).
public class CustomUIInput : UIInput
{
}
