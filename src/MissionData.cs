using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress on every m_mission row, in row order, saved: AchievementNum,
/// AchievementFlg (1 once achieved) and RewardFlg (1 once the reward is taken).
/// </summary>
public class MissionData : SingletonMonoBehaviour<MissionData>
{
	private static readonly string[] fields = { "AchievementNum", "AchievementFlg", "RewardFlg" };

	private List<Dictionary<string, string>> mstMission;
	private List<Dictionary<string, int>> userMission;

	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
		mstMission = DataManager.GetDataWithLabel("m_mission");
		userMission = new List<Dictionary<string, int>>();
		for (int i = 0; i < mstMission.Count; i++) {
			userMission.Add(new Dictionary<string, int>());
		}
		foreach (string field in fields) {
			int[] saved = EncryptedPlayerPrefs.GetIntArray("User_Mission" + field);
			for (int i = 0; i < userMission.Count; i++) {
				userMission[i][field] = i < saved.Length ? saved[i] : 0;
			}
		}
	}

	public List<Dictionary<string, int>> getUserMissionData()
	{
		return userMission;
	}

	/// <summary>
	/// Conditions 1-3 (1 ingredient caught, 2 sweets made; value = its id) count up on rows whose
	/// param_1 is value and are achieved at param_2. Condition 8 (value = coin total) keeps the
	/// value and is achieved at param_1. Others (4 transformed; value = form id) are achieved when
	/// value is param_1. Rows already achieved stay as they are.
	/// </summary>
	public void setItem(int conditionId, int value)
	{
		for (int i = 0; i < mstMission.Count; i++) {
			Dictionary<string, int> user = userMission[i];
			if (int.Parse(mstMission[i]["conditions_id"]) != conditionId || user["AchievementFlg"] == 1) {
				continue;
			}
			int param1 = int.Parse(mstMission[i]["param_1"]);
			bool achieved;
			if (conditionId <= 3) {
				if (param1 != value) {
					continue;
				}
				user["AchievementNum"]++;
				achieved = user["AchievementNum"] >= int.Parse(mstMission[i]["param_2"]);
			} else if (conditionId == 8) {
				user["AchievementNum"] = value;
				achieved = value >= param1;
			} else {
				achieved = value == param1;
			}
			if (achieved) {
				user["AchievementFlg"] = 1;
			}
		}
		save();
	}

	public void getReward(int id)
	{
		userMission[id]["RewardFlg"] = 1;
		save();
	}

	private void save()
	{
		foreach (string field in fields) {
			EncryptedPlayerPrefs.SetIntArray("User_Mission" + field, userMission.ConvertAll(m => m[field]).ToArray());
		}
		EncryptedPlayerPrefs.Save();
	}
}
