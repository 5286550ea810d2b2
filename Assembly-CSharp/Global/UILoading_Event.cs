// The loading screen ("Loading_Direction") that StgEvent opens while the event scene's maps load;
// Action_EventStage closes it once the event characters stand in the scene.
public class UILoading_Event : UIForm
{
}
