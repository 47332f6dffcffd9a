/*
 * Checks the mission list: six rows with their progress, reward and state, the All, Incomplete and
 * Complete filters, a detail popup whose receive button is enabled only for an achieved, unclaimed
 * mission, and the granting of each reward kind. OpenWithProgress records progress through
 * MissionData.setItem and claims one reward, then relaunches into the Mission scene so the list is
 * built from that saved state. Receive opens one row's popup, presses receive and waits a frame
 * for the list to redraw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	static MissionData Missions { get { return SingletonMonoBehaviour<MissionData>.Instance; } }

	/// <summary>
	/// Rows come in the order Tagged returns them; the tests index them by mission id.
	/// </summary>
	static MissionPrefabControl[] Rows()
	{
		return Tagged("mission").Select(r => r.GetComponent<MissionPrefabControl>()).ToArray();
	}

	static string Text(MissionPrefabControl row, string child)
	{
		return row.transform.FindChild(child).GetComponent<UILabel>().text;
	}

	/// <summary>Progress: mission 0 at 2/3, coins 60 (mission 3 achieved), form 1 (mission 2 achieved, reward taken).</summary>
	void OpenWithProgress()
	{
		// The filter is set to all before launch because the chosen filter is kept across reloads.
		MissionManager.now_mission_type = "all";
		Launch();
		Missions.setItem(1, 0);
		Missions.setItem(1, 0);
		Missions.setItem(1, 6);
		Missions.setItem(8, 60);
		Missions.setItem(4, 1);
		Missions.getReward(2);
		Launch("Mission");
	}

	void Receive(int id)
	{
		// Rows are addressed by their clone name with a #id suffix.
		Send("Scroll View/Table/MissionRow(Clone)#" + id, "Click_MissonButton");
		Send("PopUpDetail/RecieveButton", "Click_PopUpDetail_RecieveButton");
		Frames(1);
	}

	[Fact]
	public void TheListShowsEveryMissionWithItsProgressRewardAndState()
	{
		OpenWithProgress();
		MissionPrefabControl[] rows = Rows();
		Assert.Equal(6, rows.Length);
		Assert.Equal("食材0を3つ集める", Text(rows[0], "MissionName"));
		// The claimed mission 2 shows an empty status, and the coin mission shows 60/50 once its
		// 50 are passed.
		Assert.Equal(new[] { "100", "1", "2", "5", "3", "1" }, rows.Select(r => Text(r, "MissionBonusNum")));
		Assert.Equal(new[] { "2/3", "0/1", "", "60/50", "0/5", "60/200" }, rows.Select(r => Text(r, "MissionStatus")));
		Assert.Equal(new[] { "main_1_15", "furniture_2_1", "accounting_items_0_1", "accounting_items_0_4", "accounting_items_0_4", "furniture_1_3" },
			rows.Select(r => r.transform.FindChild("ItemThumbnail").GetComponent<UI2DSprite>().sprite2D.name));
		// Only the achieved, unclaimed row 3 gets the mission_1_2 background, and ReceiveSprite is
		// fully visible on the claimed row 2 but hidden on row 3.
		Assert.Equal("mission_1_2", rows[3].GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Null(rows[0].GetComponent<UI2DSprite>().sprite2D);
		Assert.Equal(1f, rows[2].transform.FindChild("ReceiveSprite").GetComponent<UIWidget>().alpha);
		Assert.Equal(0f, rows[3].transform.FindChild("ReceiveSprite").GetComponent<UIWidget>().alpha);
		Assert.Equal("34%", Get<UILabel>("PercentLabel").text);
	}

	[Fact]
	public void TheFiltersShowTheirRowsAndTheChoiceStaysOnReload()
	{
		OpenWithProgress();
		// Incomplete lists ids 0, 1, 4 and 5 and Complete lists 2 and 3; closing a popup rebuilds
		// the list under the same filter.
		Send("MissionButtons", "Click_IncompleteButton");
		Assert.Equal(new[] { 0, 1, 4, 5 }, Rows().Select(r => r.id));
		Send("MissionButtons", "Click_CompleteButton");
		Assert.Equal(new[] { 2, 3 }, Rows().Select(r => r.id));
		Send("Scroll View/Table/MissionRow(Clone)#2", "Click_MissonButton");
		Send("PopUpDetail/CloseButton", "Click_PopUpDetail_CloseButton");
		Frames(1);
		Assert.Equal(new[] { 2, 3 }, Rows().Select(r => r.id));
		Send("MissionButtons", "Click_AllButton");
		Assert.Equal(6, Rows().Length);
	}

	[Fact]
	public void TheDetailPopupOffersTheRewardOnlyWhenItIsDue()
	{
		OpenWithProgress();
		// A closed popup's button is out of reach.
		Program.Run("send PopUpDetail/RecieveButton Click_PopUpDetail_RecieveButton");
		Send("Scroll View/Table/MissionRow(Clone)#3", "Click_MissonButton");
		Assert.Equal("×5", Get<UILabel>("PopUpDetail/RewardLabel").text);
		Assert.Equal("accounting_items_0_4", Get<UI2DSprite>("PopUpDetail/DetailFigure").sprite2D.name);
		Assert.True(Get<UIButton>("PopUpDetail/RecieveButton").isEnabled);
		// Half a second after opening, the popup has scaled up to full size.
		Play(0.5f);
		Assert.Equal(Vector3.one, Find("PopUpDetail").transform.localScale);

		// Mission 0 is not yet achieved and mission 2 is already claimed, so both show a disabled
		// main_1_0 button; the coin and RewardFlg checks afterwards show these presses granted
		// nothing.
		foreach (int id in new[] { 0, 2 }) {
			Send("Scroll View/Table/MissionRow(Clone)#" + id, "Click_MissonButton");
			Assert.False(Get<UIButton>("PopUpDetail/RecieveButton").isEnabled);
			Assert.Equal("main_1_0", Get<UI2DSprite>("PopUpDetail/RecieveButton").sprite2D.name);
			Program.Run("send PopUpDetail/RecieveButton Click_PopUpDetail_RecieveButton");
		}
		Assert.Equal(0, User.Coin);
		Assert.Equal(new[] { 0, 0, 1 }, Missions.getUserMissionData().Take(3).Select(m => m["RewardFlg"]));
	}

	[Fact]
	public void ReceivingGrantsEachKindOfRewardOnce()
	{
		MissionManager.now_mission_type = "all";
		Launch();
		// Items 0 and 1 are owned beforehand; receiving mission 1's furniture grows the array to
		// eleven entries with index 10 set.
		EncryptedPlayerPrefs.SetIntArray("User_ItemIds", new[] { 0, 1 });
		EncryptedPlayerPrefs.Save();
		Missions.setItem(1, 0);
		Missions.setItem(1, 0);
		Missions.setItem(1, 0);
		Missions.setItem(2, 2);
		Missions.setItem(4, 1);
		Missions.setItem(8, 50);
		Launch("Mission");

		// Exactly the coins asked for achieve the mission.
		Receive(3);
		// Mission 3 pays five tickets.
		Assert.Equal(5, User.Ticket);
		// Mission 0 pays 100 coins, which also raises mission 5's count to 100.
		Receive(0);
		Assert.Equal(100, User.Coin);
		Assert.Equal(100, Missions.getUserMissionData()[5]["AchievementNum"]);
		Receive(1);
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1 }, EncryptedPlayerPrefs.GetIntArray("User_ItemIds"));
		Receive(2);
		Assert.Equal(new[] { 0, 2, 0 }, EncryptedPlayerPrefs.GetIntArray("User_ChagesItemIds"));
		// Only the four received missions have RewardFlg set, and the claimed row 3 now shows its
		// ReceiveSprite.
		Assert.Equal(new[] { 1, 1, 1, 1, 0, 0 }, Missions.getUserMissionData().Select(m => m["RewardFlg"]));
		Assert.Equal(1f, Rows()[3].transform.FindChild("ReceiveSprite").GetComponent<UIWidget>().alpha);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
