using UnityEngine;

/// <summary>
/// The button that asks for a reward ad: a click starts a GBNHZshowReward for rewardType and
/// shows the loading sign until it ends.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
    public int rewardType;
    public GameObject loading;

    public void OnClick()
    {
        GBNHZshowReward reward = new GameObject("GBNHZshowReward").AddComponent<GBNHZshowReward>();
        reward.btn = gameObject;
        reward.rewardType = rewardType;
        loading.SetActive(true);
    }

    public void EndLoading()
    {
        loading.SetActive(false);
    }
}
