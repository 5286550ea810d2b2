/*
 * Pooled attendance schedule message holding exactly 20 schedule-info slots. The constructor fills
 * every slot once, and OnAcquire only calls Init on each one, so the array and its objects are
 * reused across acquisitions.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;

//==============================================================
namespace PROTOCOL.GAME
{
    /// <summary>
    /// 출석 보상 일정 정보
    /// </summary>
    public class GS_ATTENDANCE_SCHEDULE_INFO_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public 	Teldetec.COMMON.NrTableAttendance_Schedule_Info[]			_Attendance_Schedule_Info		= new Teldetec.COMMON.NrTableAttendance_Schedule_Info [ 20 ];

        public GS_ATTENDANCE_SCHEDULE_INFO_ACK()
        {
            // The bound 20 must match the array size; a larger bound would throw
            // IndexOutOfRangeException, and a smaller one would leave slots null.
            for (int i = 0; i < 20; i++)
            {
                _Attendance_Schedule_Info[i] = new Teldetec.COMMON.NrTableAttendance_Schedule_Info();
            }
        }

        public void OnAcquire()
        {
            for (int i = 0; i < 20; i++)
            {
                _Attendance_Schedule_Info[i].Init();
            }
        }
        public void OnRelease()
        {

        }
    }
}
