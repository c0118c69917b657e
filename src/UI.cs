/*
 * Gathers the game's screens and popups as inspector fields on one UIBase component, so other code
 * can reach them through a single object.
 */
using UnityEngine;


public class UI : UIBase {

	[Header("UI Components")]
	public PlayUI		playUI;
	public QuickItemUI 	quickItemUI;
	public ContinueUI 	continueUI;
	public ResultUI 	resultUI;
	public HomeUI 		homeUI;
	public ShopUI 		shopUI;
	public ChallengeUI 	challengeUI;
	public ChallengeIconUI 	challengeIconUI;
	public DailyRewardUI dailyRewardUI;
	public SkinPopupUI 	skinPopupUI;
	public ChallengeUnlockUI 	challengeUnlockUI;
	public CoinReceiverUI 		coinReceiverUI;
	public CoinUI 				coinUI;
	public InfoUI 				infoUI;
	public PauseUI				pauseUI;
}
