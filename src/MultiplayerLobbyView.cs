using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's screen. At start it raises the LAN or the online lobby by the saved game mode; its
/// buttons and server entries raise their events; entering the creating or finding panel raises the
/// event that fills it.
/// </summary>
public class MultiplayerLobbyView : MonoBehaviour
{
	public Button nextBtn, refreshBtn, backBtn;
	public RectTransform roomListScrollView;
	public Text roomListTitle, points, countryName, stadiumName, serverText;
	public Image stadiumPicture;
	public InputField roomNameInput, passwordInput, popUpPasswordInput;
	public GameObject popUpBox, popUpPassword, popUpPasswordInvalidPassword;
	public TouchArea touchAreaScore, touchAreaStadium;
	public RectTransform topBarText, serverButton, quickGameButton, title;
	public GameObject creatingPanel, findingPanel;

	public Action<RectTransform, RectTransform, RectTransform> OnShowLanLobby;
	public Action<RectTransform, RectTransform, RectTransform> OnShowOnlineLobby;
	public Action<int, Text> OnSetServer;
	public Action<int> OnLobbyButtonClick;
	public Action<RectTransform, InputField, InputField> OnLobbyStateToCreating;
	public Action<RectTransform, RectTransform> OnLobbyStateToFinding;

	private bool isCreatingShown;
	private bool isFindingShown;

	void Start()
	{
		if (DataManager.Instance.GetSelectedGameMode() == GameMode.LAN)
			OnShowLanLobby(topBarText, serverButton, quickGameButton);
		else
			OnShowOnlineLobby(topBarText, serverButton, quickGameButton);
	}

	void Update()
	{
		if (creatingPanel.activeSelf && !isCreatingShown)
			OnLobbyStateToCreating(title, roomNameInput, passwordInput);
		if (findingPanel.activeSelf && !isFindingShown)
			OnLobbyStateToFinding(title, nextBtn.GetComponent<RectTransform>());
		isCreatingShown = creatingPanel.activeSelf;
		isFindingShown = findingPanel.activeSelf;
	}

	/// <summary>The lobby's buttons: 1 create, 3 server list, 102 join, 103 quick game, 999 refresh.</summary>
	public void LobbyButtonClick(int _state)
	{
		OnLobbyButtonClick(_state);
	}

	/// <summary>The server entries: 1 US, 2 EU, 3 ASIA, 4 JAPAN.</summary>
	public void ServerClick(int _server)
	{
		OnSetServer(_server, serverText);
	}
}
