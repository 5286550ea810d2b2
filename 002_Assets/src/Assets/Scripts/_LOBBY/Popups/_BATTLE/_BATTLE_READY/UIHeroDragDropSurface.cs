/*
 * Keeps a drop-target overlay on top of a team-edit soldier card surface and passes hero drops on
 * to that surface. SetDragDropSurface stores the surface and repositions at once. SetReposition
 * hides the overlay unless the surface exists and IsPlayer is true. It scales the overlay to 0.7
 * in guild battle and siege rooms. It then maps the surface's world position through the view
 * camera's viewport into the current UI camera's world space.
 */
using UnityEngine;
using Teldetec.COMMON;
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using foundation;

public class UIHeroDragDropSurface : MonoBehaviour
{
	private UIDragDropSoldierCardSurface_TeamEdit	m_Surface;

	public void SetDragDropSurface( UIDragDropSoldierCardSurface_TeamEdit surface )
	{
		m_Surface = surface;

		SetReposition();
	}

	public void SetReposition()
	{
		if( m_Surface == null ||
			m_Surface.IsPlayer == false )
		{
			gameObject.SetActive( false );
			return;
		}
		else
		{
			if( m_Surface.battleRoomType == eBattleRoomType.GUILD_BATTLE ||
				m_Surface.battleRoomType == eBattleRoomType.BATTLE_SIEGE )
			{
				transform.localScale = Vector3.one * 0.7f;
			}
			else
			{
				transform.localScale = Vector3.one;
			}
		}

		gameObject.SetActive( true );

		//포지션 잡아주기 (타겟 오브젝트의 위치를 따라가기)
		if( NrTSingleton<ViewUIManager>.Instance.ViewCamera && UICamera.currentCamera )
		{
			Vector3 vecSurfacePos = Vector3.zero;
			
			vecSurfacePos = NrTSingleton<ViewUIManager>.Instance.ViewCamera.WorldToViewportPoint( m_Surface.transform.position );
			vecSurfacePos = UICamera.currentCamera.ViewportToWorldPoint( vecSurfacePos );
			// Zeroing z keeps the overlay on the UI plane whatever depth the mapped point had.
			vecSurfacePos.z = 0;

			transform.position = vecSurfacePos;
		}
	}

	/// <summary>
	/// Mirrors the condition SetReposition uses to show the overlay.
	/// </summary>
	public bool GetUseSurface()
	{
		if( m_Surface == null )
			return false;

		return m_Surface.IsPlayer;
	}

	public void ChangeHero( long heroID )
	{
		//배틀팀 씬 한정
		if( m_Surface != null )
		{
			// If the dialog is visible, slot 0 ends the drop before the swap, click or sound; if
			// the dialog is missing or hidden, the click and sound still run.
			UIBattleTeamEdit ui = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg" );
			if( ui != null &&
				ui.Visible == true )
			{
				//자리 못바꿈
				if( m_Surface.MySlot == 0 )
					return;

				//바꿔 놓고
				ui.SetChangePosition( heroID );
			}

			//강제로 클릭처리하고
			m_Surface.ClickToMoveSelectedSlot();

			//드롭 사운드
			TsAudioManager.Container.RequestAudioClip( "UI_SFX", "FORMATION", "DROP", new TsBundle.PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );
		}
	}
}
