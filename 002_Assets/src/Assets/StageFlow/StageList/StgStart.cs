/*
 * Runs the start stage of the stage flow. On entry it queues loading of two text tables, then a
 * step that moves on to Stg1stSystemCheck, initializes the tutorial manager and marks the app as
 * started. It also keeps the screen from sleeping and lets the app keep running in the background.
 */
using UnityEngine;
using System.Collections;
using InHouse.Framework;
using InHouse.Framework.StageAid;
using foundation;

namespace GameStage
{
    public class StgStart : StageBase
    {
        public override int GetStageID() { return (int)Stage.eSTAGELIST.Start; }
        protected override void OnUpdateAfterStagePrework()
        {
        }

        public override void OnPrepareSceneChange()
        {
            Debug.Log(string.Format("{0}.OnPrepareSceneChange", GetType().Name));

            // A handler is added on every call, and OnChangeStage has an empty body, so stage
            // changes reach it but do nothing.
            StageSystem.ChangeStageEvent += new StageSystem.ChangeStageCallback(OnChangeStage);
        }
        static void OnChangeStage(int id)
        {
        }

        public override void OnEnter()
        {
            Debug.Log(string.Format("{0}.OnEnter", GetType().Name));
            Debug.Log("===================== StgStart OnEnter========================");

            // Queued in this order so the text tables are requested before PostUILoadProc asks to
            // leave this stage.
            StartTaskSerial(ReadUIText());
            StartTaskSerial(PostUILoadProc());

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.runInBackground = true;
        }

        IEnumerator PostUILoadProc()
        {
            yield return true;
            // The move to the next stage is requested before the tutorial manager is initialized
            // and IsAppStart is set; both lines still run in this coroutine afterwards.
            StageSystem.MoveStage<Stg1stSystemCheck>();

            TutorialManager.Instance.Initialize();
            TsPlatform.IsAppStart = true;
        }

        private IEnumerator ReadUIText()
        {
            yield return true;

            NrTSingleton<TableTextBeforePatch>.Instance.LoadTextList_TXT();
            NrTSingleton<TableRestriction>.Instance.LoadTextList_TXT();
        }

        public override void OnExit()
        {
            Debug.Log(string.Format("{0}.OnExit", GetType().Name));
        }
    }
}
