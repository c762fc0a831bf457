/*
 * Networked player object for a four-piece board game, built on Unity's UNet high-level API. Local
 * input reaches the server through Command methods, which set SyncVars or fire ClientRpc calls.
 * The SyncVar hooks and Rpc handlers then pass turns, dice values, chat, voice settings and leave
 * or end events to the scene's GameController and the dice controller. The moves array and
 * totalMoves hold the dice values still to be spent: MakeTurn fills them, ActivatePieces enables
 * pieces that can use them and moves a piece automatically in fixed cases, and RpcOnMoveUpdate
 * removes each value once it is spent. Profile data is downloaded over HTTP once the server has
 * synced the player's database id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerControllerOnline : NetworkBehaviour {

	///////////////////////PUBLIC OBJECTS///////////////////////////
	[SyncVar (hook = "OnIsPlayingChange")]
	public bool isPlaying;
	[SyncVar(hook = "OnDBIdChange")]
	public string dbId;
	[SyncVar]
	private int winnerId;
	/// <summary>
	/// Holds -1 before any turn; every writer first reduces the raw turn below playerCount with a
	/// repeated-subtraction loop.
	/// </summary>
	[SyncVar(hook = "OnCurrentTurnChange")]
	public int currentTurn = -1;
	/// <summary>
	/// Dice values go from the server to clients through these two SyncVars, and the hooks hand
	/// them to the dice controller.
	/// </summary>
	[SyncVar(hook = "OnDiceChange")]
	public int diceNumber = -1;
	[SyncVar(hook = "OnDiceChange1")]
	public int diceNumber1 = -1;
	/// <summary>
	/// Last spent dice value reported through CmdUpdateMoveList; each client's RpcOnMoveUpdate sets
	/// its own copy back to -1.
	/// </summary>
	[SyncVar]
	public int moveMade = -1;
	[SyncVar]
	private int CanIClearMoves;
	[SyncVar(hook = "OnMessageRecieve")]
	private string message;
	public bool isItTurn;
	public string playerName;
	public GameObject[] pieces;
	public GameObject diceButton;
	public GameObject testPanel;
	public GameObject profilePic;
	/// <summary>
	/// Dice values still available this turn. Only the first totalMoves entries count, and
	/// ActivatePieces starts reading at currentMove. Start sizes the array to seven, but MakeTurn
	/// replaces it with the caller's array.
	/// </summary>
	public int[] moves;
	public int currentMove;
	public int totalMoves;
	private Button sendButton;
	private Button chatbutton;
	public int id;
	public int pieceCount;
	public int partnerId;
	public int rank;
	public int messagePanelId;
	public Text testDice;
	public bool isFirstTime;
	public bool isOriented;
	public bool isFinished;
	private GameContollerOnline gameController;
	private Profile profile;
	private Text feedback;
	public SpriteRenderer sprt;
	/// <summary>
	/// Board points of piece 0's path at indices 1, 9, 14, 22, 27, 35, 40 and 48, cached by
	/// piecesPos and used to place a lone piece on one of those squares.
	/// </summary>
	public Vector3 pos1;
	public Vector3 pos9;
	public Vector3 pos14;
	public Vector3 pos22;
	public Vector3 pos27;
	public Vector3 pos35;
	public Vector3 pos40;
	public Vector3 pos48;
	[SyncVar(hook = "OnVoiceReceive")]
	private float receiveDataVoice;
	private AudioSource src;
	private float[] fullDataVoice;
	[SyncVar(hook="OnVoiciRoom")]
	public string roomName;
	[SyncVar(hook = "OnVoiceChanging")]
	public int voiceChat = 1;

	public Profile GetProfile()
	{
		return profile;
	}

	// Use this for initialization
	void Start () {
		// piecesPos reads pieces[0], so that slot must already hold a piece with a path when Start
		// runs.
		transform.localScale = new Vector3(0.25f,0.25f,1);
		src = GetComponent<AudioSource> ();
		piecesPos ();
		isFirstTime = true;
		totalMoves=0;
		// Seven slots for pending dice values; totalMoves 0 means none are pending.
		moves = new int[7];
		pieceCount = 0;
		rank = -1;
		gameController = GameObject.Find ("GameController").GetComponent<GameContollerOnline> ();

		isPlaying = true;
		// GameManager is shared by every player object in this process. The first instance to
		// start sets player1isOn, and any later one finds it already set and also turns on
		// player2isOn.
		if (GameManager.Instance.player1isOn) {
			GameManager.Instance.player2isOn = true;
		}
		GameManager.Instance.player1isOn = true;
	}

	/// <summary>
	/// Gathers every other object carrying this player's tag into pieces, parents them under the
	/// player and registers the player with the GameController. pieces must already be sized for
	/// all matches, and it fills in the order the tag search returns them.
	/// </summary>
	public override void OnStartClient()
	{
		base.OnStartClient ();

		GameContollerOnline gameController = GameObject.Find ("GameController").GetComponent<GameContollerOnline> ();
		GameObject[] pieces1 = GameObject.FindGameObjectsWithTag (gameObject.tag);
		int i = 0;
		int j = 0;
		while (i<pieces1.Length) {
			if (pieces1[i]!=gameObject) {
				pieces [j] = pieces1 [i];
				pieces [j].transform.SetParent (gameObject.transform);
				j++;

			}
			i++;
		}

		gameController.AddPlayer (gameObject);
	}

	/// <summary>
	/// Starts the download for the id currently in dbId; an empty id makes GetRoutine do nothing.
	/// </summary>
	public void RetriveProfile()
	{
		print ("Downloading Player Info");
		StartCoroutine (GetRoutine (dbId));

	}

	public void RotatePlayer(Vector3 rotation)
	{
		transform.localRotation = Quaternion.Euler (rotation);
	}

	/// <summary>
	/// Runs on the server; assigning the SyncVar makes OnDBIdChange run on the clients.
	/// </summary>
	[Command]
	public void CmdSetDbID(string id)
	{	
		dbId = id;
		print ("CmdSetDbID"+id);
	}

	/// <summary>
	/// Under UNet a hook replaces the client's automatic SyncVar assignment. That is why the hook
	/// stores dbId itself before starting the download that reads it.
	/// </summary>
	void OnDBIdChange(string id)
	{

		dbId = id;

		print ("OnSetDbID"+id);
		RetriveProfile ();
	}

	/// <summary>
	/// Only the owning client runs this. It sends its profile id to the server, and a client that
	/// is not also the host orients the board to its own tag at once.
	/// </summary>
	public override void OnStartLocalPlayer()
	{
		CmdSetDbID (PlayerProfile.pProfile.id);
		if (!isServer) {
			GameContollerOnline gameContoller = GameObject.Find ("GameController").GetComponent<GameContollerOnline> ();
			gameContoller.SetOrientation(tag);
		}
	}

	/// <summary>
	/// Fills slots 0 to 3 in call order; calls past the fourth are ignored.
	/// </summary>
	public void AddPiece(GameObject piece)
	{
		if (pieceCount < 4)
			pieces [pieceCount++] = piece;
	}

	/// <summary>
	/// Negative ids are ignored, so -1 leaves the current partner in place.
	/// </summary>
	public void UpdatePartnerId(int id)
	{
		if (id > -1) {
			partnerId = id;
		}
	}

	private void ConfigureChatSystem()
	{
	}

	/// <summary>
	/// Triggers the dice button's action, and only on the owning client.
	/// </summary>
	public void PlayRandom()
	{
		if (isLocalPlayer) {
			diceButton.GetComponent<DiceControllerOnline> ().DoTheThing ();
		}
	}

	/// <summary>
	/// Moves the first active piece in index order with argument 0. Nothing happens off the owning
	/// client or when no piece is active.
	/// </summary>
	public void MoveRandom()
	{
		if (isLocalPlayer) {
			for (int i = 0; i < 4; i++)
				if (pieces [i].GetComponent<PieceHandlerOnline> ().isActive) {
					pieces [i].GetComponent<PieceHandlerOnline> ().DoTheThing (0);
					break;
				}
		}
	}

	/// <summary>
	/// Reduces the raw turn by repeatedly subtracting playerCount. With four players a value of 6
	/// becomes 2, while values already below the count, including -1, pass unchanged.
	/// </summary>
	[ClientRpc]
	public void Rpctest(int someVar)
	{
		for (; someVar >= PlayerPrefs.GetInt ("playerCount"); someVar -= PlayerPrefs.GetInt ("playerCount")) {
		}
		currentTurn = someVar;
	}

	/// <summary>
	/// The server already stored the flag in CmdSetClearFlag, so only pure clients copy it. Every
	/// client, host included, then wipes its pending moves.
	/// </summary>
	[ClientRpc]
	void RpcOnClearFlagUpdate(int fl)
	{
		if (!isServer) {
			CanIClearMoves = fl;
		}
		ClearPreviousTurns ();
	}

	/// <summary>
	/// Removes the first pending entry equal to moveMade by shifting later entries left and zeroing
	/// the freed tail slot, and clears the old move display on the dice controller and on every
	/// piece. For moves {6,3,5} with totalMoves 3 and moveMade 3, the list becomes {6,5,0} with
	/// totalMoves 2. Setting i to 6 ends the scan after the first match when the list has at most
	/// seven entries.
	/// </summary>
	[ClientRpc]
	void RpcOnMoveUpdate(int moveMade)
	{
		for (int i = 0; i < totalMoves; i++) {
			if (moves [i] == moveMade) {
				diceButton.GetComponent<DiceControllerOnline> ().UpdatePreviousTurns (moveMade);
				for (int j = i+1; j < totalMoves; j++)
					moves [j-1] = moves [j];
				
				for (int j = 0; j < 4; j++)
					pieces [j].GetComponent<PieceHandlerOnline> ().ClearMoves ();
				
				moves [totalMoves - 1] = 0;
				totalMoves--;
				i = 6;
			}
		}
		// Each client resets its own copy of the synced value after removing the entry.
		this.moveMade = -1;
	}

	[ClientRpc]
	void RpcEndGame(int winnerId)
	{
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().FinishGame (winnerId);
	}

	[ClientRpc]
	void RpcLeaveTheGame(int id)
	{
		print ("RpcLeavetheGame Called, id is: " + id);
		DoTheThingForRpcLeaveTheGame(id);
					
	}

	/// <summary>
	/// isPlaying drops only when the departing id is this player's own; the GameController is told
	/// in either case.
	/// </summary>
	void DoTheThingForRpcLeaveTheGame(int id)
	{
		print ("DoTheThingforRpc Called, id is: " + id);
		if(id == this.id)
			isPlaying = false;
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().OnPlayerLeftTheGame (id);

	}

	/// <summary>
	/// The chat panel index follows the player id.
	/// </summary>
	public void SetId(int id)
	{
		this.id = id;
		messagePanelId = id;
	}

	/// <summary>
	/// Returns false and sends nothing when this copy is neither the server nor the authority
	/// owner. Otherwise the new turn goes to CmdUpdateCurrentTurn.
	/// </summary>
	public bool UpdateMove(int move)
	{
		if (!isServer && !hasAuthority)
			return false;
		
		CmdUpdateCurrentTurn (move);
		return true;
	}


	[Command]
	public void CmdSendMessage(string msg)
	{
		message = msg;
	}

	/// <summary>
	/// Appends a newline, shows the text against this player's id and then empties the local field.
	/// </summary>
	void OnMessageRecieve(string msg)
	{
		message = msg + "\n";
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().ShowChatMessage (id, message);
		message = string.Empty;
	}


	[Command]
	public void CmdSendRoomName(string nam)
	{
		roomName = nam;
	}

	/// <summary>
	/// Passes the room name to the GameController; Update also overwrites roomName from GameManager
	/// on every frame.
	/// </summary>
	void OnVoiciRoom(string nam)
	{
		roomName = nam;
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().receiveRoomName (nam);

	}

	[Command]
	public void CmdSendVoice(float samples)
	{
		receiveDataVoice = samples;

	}

	/// <summary>
	/// Builds a buffer of GameManager.voiceDataCounter floats, each set to the one received sample.
	/// It plays the buffer through the cached AudioSource only once GameManager reports the data
	/// complete, then resets the counter and the flag. The AudioSource must already hold a clip,
	/// because SetData writes into it.
	/// </summary>
	void OnVoiceReceive(float samples)
	{
		receiveDataVoice = samples;
		print (GameManager.Instance.voiceDataCounter);
		fullDataVoice = new float[GameManager.Instance.voiceDataCounter];
		for (int i = 0; i < GameManager.Instance.voiceDataCounter; i++) {

			fullDataVoice [i] = receiveDataVoice;
		}

		if (GameManager.Instance.voiceDataComplete) {

			src.clip.SetData (fullDataVoice, 0);
			src.Play ();

			GameManager.Instance.voiceDataComplete = false;
			GameManager.Instance.voiceDataCounter = 0;
		}

	}

	/// <summary>
	/// Any value other than 0 turns voice chat on. The GameManager flags set here change only in
	/// the server's process; clients see the new state through the voiceChat hook.
	/// </summary>
	[Command]
	public void CmdvoiceChangingOnOff(int changing)
	{
		if (changing == 0) {
			voiceChat = 0;
			GameManager.Instance.voiceSpriteTrigger = false;
			GameManager.Instance.voiceSpriteChange = false;
		} else {
			voiceChat = 1;
			GameManager.Instance.voiceSpriteTrigger = true;
			GameManager.Instance.voiceSpriteChange = true;
		}
	}

	void OnVoiceChanging(int changing)
	{
		
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().receiveVoiceOnOff (changing);
	}

	/// <summary>
	/// Runs on the server, where isServer is always true, so the RPC branch depends only on whether
	/// the server holds authority over this player object. The SyncVar gets the reduced turn, while
	/// the RPC carries the raw value, which Rpctest reduces the same way.
	/// </summary>
	[Command]
	public void CmdUpdateCurrentTurn (int cTurn)
	{
		
		int tempC = cTurn;
		for (; tempC >= PlayerPrefs.GetInt("playerCount"); tempC -= PlayerPrefs.GetInt("playerCount"))
			;
		currentTurn = tempC;
		if (isServer && ! hasAuthority) {
			Rpctest (cTurn);
		}
	}

	/// <summary>
	/// Reduces the turn and has the GameController switch to it. On the client whose player id
	/// matches, it then asks the server to clear every client's pending moves with flag -1 and
	/// enables its dice button.
	/// </summary>
	void OnCurrentTurnChange(int cTurn)
	{
		for (; cTurn >= PlayerPrefs.GetInt("playerCount"); cTurn -= PlayerPrefs.GetInt("playerCount"))
			;
		GameObject.Find("GameController").GetComponent<GameContollerOnline>().ChangeTurn(cTurn);
		if (isLocalPlayer && id == cTurn) {
			CmdSetClearFlag (-1);
			ToggleDice (true);
		}
	}


	[Command]
	public void CmdUpdateDice(int dice, int dice1)
	{
		diceNumber = dice;
		diceNumber1 = dice1;
	}

	/// <summary>
	/// The received value goes only to the dice controller; the local field is set back to -1 right
	/// after.
	/// </summary>
	void OnDiceChange(int dice)
	{
		diceButton.GetComponent<DiceControllerOnline> ().SetDice (dice);
		diceNumber = -1;
	}

	void OnDiceChange1(int dicee)
	{
		diceButton.GetComponent<DiceControllerOnline> ().SetDice1 (dicee);
		diceNumber1 = -1;
	}

	/// <summary>
	/// Server side of UpdateMoves: stores the spent value and tells every client to drop it from
	/// its pending list.
	/// </summary>
	[Command]
	void CmdUpdateMoveList(int moveMade)
	{
		this.moveMade = moveMade;
		RpcOnMoveUpdate (moveMade);
	}

	[Command]
	public void CmdSetClearFlag(int flag)
	{
		CanIClearMoves = flag;

		RpcOnClearFlagUpdate (flag);
	}

	/// <summary>
	/// Records the winner on the server and has every client's GameController finish the game with
	/// that id.
	/// </summary>
	[Command]
	public void CmdEndGame(int flag)
	{
		winnerId = flag;

		RpcEndGame (flag);
	}
	/// <summary>
	/// The server copy becomes false whatever flag holds. The RPC then applies flag on the clients'
	/// copies and reports the id to the GameController.
	/// </summary>
	[Command]
	public void CmdIsPlayingChange(bool flag)
	{
		isPlaying = false;

		RpcChangeIsPlaying (id, flag);
	}

	/// <summary>
	/// Only a false value is taken; a true value leaves the local field as it is.
	/// </summary>
	void OnIsPlayingChange(bool flag)
	{
		print ("OnIsPlayingChange() is called");
		if (!flag) {
			isPlaying = flag;
		}
	}

	[ClientRpc]
	void RpcChangeIsPlaying(int id, bool flag)
	{
		if (this.id == id && flag != isPlaying) {
			isPlaying = flag;
		}
		GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().OnPlayerLeftTheGame (id);
	}

	[Command]
	public void CmdLeaveTheGame(int pId)
	{
		RpcLeaveTheGame (pId);
	}

	/// <summary>
	/// Setting allReady to 2 a second later stops Update from taking its ready branch, which runs
	/// only while the pref equals 1.
	/// </summary>
	IEnumerator LateCall()
	{

		yield return new WaitForSeconds(1);
		PlayerPrefs.SetInt ("allReady", 2);
	}

	public int GetId()
	{
		return id;
	}

	public void ToggleDice(bool interactive)
	{
		diceButton.GetComponent<DiceControllerOnline> ().SetDiceInteraction (interactive);
	}

	/// <summary>
	/// Zeroes the first four slots; totalMoves 0 is what marks the list empty for the other
	/// methods.
	/// </summary>
	public void ClearPreviousTurns()
	{
		diceButton.GetComponent<DiceControllerOnline> ().DummyClearAll ();
		for (int i = 0; i < 4; i++)
			moves [i] = 0;

		totalMoves = 0;
	}

	public string GetName()
	{
		return playerName;
	}

	/// <summary>
	/// Takes the caller's array itself instead of copying into the existing one, so later removals
	/// in RpcOnMoveUpdate write into that array.
	/// </summary>
	public void MakeTurn(int[] numbers, int count)
	{

		currentMove = 0;
		totalMoves = count;
		moves = numbers;
		ActivatePieces ();
	}

	/// <summary>
	/// With the mode pref at 2, a single finished piece ends the game; in any other mode all four
	/// must be finished. For example, one finished piece gives true in mode 2 and false in mode 1.
	/// </summary>
	public bool IsGameOver()
	{
		int finished = 0;
		for (int i = 0; i < 4; i++) {
			if (pieces [i].GetComponent<PieceHandlerOnline> ().isFinished)
				finished++;
		}
		if (finished > 0) {
			if (PlayerPrefs.GetInt ("mode") == 2)
				return true;
			if (finished == 4)
				return true;
		}
		return false;
	}

	/// <summary>
	/// First ends the game for this player if IsGameOver holds. Otherwise each piece is offered
	/// every pending move from currentMove on, and the number of active pieces decides what
	/// follows: none passes the turn, and any other count starts the piece timer on the owning
	/// client. A chain of fixed piece-state patterns then picks cases where one piece is moved
	/// automatically. A last check handles three finished pieces with the fourth flagged
	/// onsavehouse.
	/// </summary>
	public void ActivatePieces()
	{
		// This player's own id is sent as the winner, and no pieces are activated.
		if (IsGameOver()) {
			isFinished = true;

			CmdEndGame (id);
			return;
		}
		// Each piece is asked once for every pending value in turn.
		for (int i = 0; i < pieces.Length; i++) {
			for (int j = currentMove; j < totalMoves; j++) {
				pieces [i].gameObject.GetComponent<PieceHandlerOnline> ().SetActive (moves [j]);
			}
		}

		int c = 0;
		for (int i = 0; i < 4; i++)
			if (pieces [i].gameObject.GetComponent<PieceHandlerOnline> ().isActive)
				c++;

		// No piece can move, so the turnMoved pref is set and the GameController passes the turn.
		if (c == 0) {
			PlayerPrefs.SetInt ("turnMoved", 1);
			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().ChangeTurn ();

		}else if (isLocalPlayer) {

			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().ResetTimer (TimerType.Piece);
			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().StartTimer ();
		}

		// allInYard holds only when all four pieces are active and none has isAlive set.
		bool allInYard = false;

		if (c == 4) {
			if (!pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			    pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
			    !pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			    pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
			    !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			    pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
			    !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			    pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
				allInYard = true;
			}
		}
		// Each branch pairs an active count with a set of isAlive, isActive and isFinished states
		// and moves one piece with DoTheThing(0). The branches are tested in order, so the first
		// match wins. For example, with c equal to 1, no piece finished and only piece 2 alive,
		// the second-to-last pattern branch moves piece 2.
		if (!pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		         pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isActive && allInYard) {
			
			Debug.Log (" Done move " );
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		          pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		          pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 3 &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 3 &&
		           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 2 &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
			pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished) {
			pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished) {
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished) {
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isActive) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isActive &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		} else if (c == 1 &&
		           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		}  else if (c == 1 &&
		           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		           !pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
				} else if (c == 1 &&
				           !pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
				           !pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
				           !pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
				           pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive) {
			pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().DoTheThing (0);
		}
		else if (isLocalPlayer) {

			// When no pattern matches, the owning client restarts the piece timer so the player
			// chooses by hand.
			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().ResetTimer (TimerType.Piece);
			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().StartTimer ();
		}

		// Three finished pieces and a fourth that is alive and flagged onsavehouse: the second die
		// object is hidden and the dice controller's onsavehouelast flag is set. The four branches
		// differ only in which piece is the remaining one.
		if (pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		    pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		    pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
		    pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
		    pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isAlive && pieces[3].gameObject.GetComponent<PieceHandlerOnline>().onsavehouse) {
			print("-----------------On Save Home 3------------------");
			DiceControllerOnline dice = diceButton.GetComponent<DiceControllerOnline>();
			dice.dice3d1.gameObject.SetActive (false); dice.onsavehouelast = true;
		} else if (pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isAlive && pieces[0].gameObject.GetComponent<PieceHandlerOnline>().onsavehouse) {
			print("-----------------On Save Home 0------------------");
			DiceControllerOnline dice = diceButton.GetComponent<DiceControllerOnline>();
			dice.dice3d1.gameObject.SetActive (false); dice.onsavehouelast = true;
		}
		else if (pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isAlive && pieces[1].gameObject.GetComponent<PieceHandlerOnline>().onsavehouse) {
			print("-----------------On Save Home 1------------------");
			DiceControllerOnline dice = diceButton.GetComponent<DiceControllerOnline>();
			dice.dice3d1.gameObject.SetActive (false); dice.onsavehouelast = true;
		}
		else if (pieces [0].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [1].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [3].gameObject.GetComponent<PieceHandlerOnline> ().isFinished &&
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive &&
			pieces [2].gameObject.GetComponent<PieceHandlerOnline> ().isAlive && pieces[2].gameObject.GetComponent<PieceHandlerOnline>().onsavehouse) {
			print("-----------------On Save Home 2------------------");
			DiceControllerOnline dice = diceButton.GetComponent<DiceControllerOnline>();
			dice.dice3d1.gameObject.SetActive (false); dice.onsavehouelast = true;
		}
	}

	/// <summary>
	/// Deactivates every piece in the array, not only the first four.
	/// </summary>
	public void DisablePlayer()
	{
		for (int i = 0; i < pieces.Length; i++)
			pieces [i].gameObject.GetComponent<PieceHandlerOnline> ().SetDeactive ();
	}

	/// <summary>
	/// Reports a spent dice value to the server so every client removes it from moves.
	/// </summary>
	public void UpdateMoves(int moveMade)
	{
		CmdUpdateMoveList (moveMade);
	}

	/// <summary>
	/// Pairs piece with the first other piece of this player on the same path index and marks both
	/// joint and safe. Returns false when no other piece shares the index.
	/// </summary>
	public bool MakeJoint(GameObject piece)
	{
		for (int i = 0; i < 4; i++) {
			if (pieces [i].GetComponent<PieceHandlerOnline> ().pos == piece.GetComponent<PieceHandlerOnline> ().pos && 
			    piece != pieces [i]) {
				pieces [i].GetComponent<PieceHandlerOnline> ().isJoint = true;
				piece.GetComponent<PieceHandlerOnline> ().isJoint = true;
				piece.GetComponent<PieceHandlerOnline> ().isSafe = true;
				pieces [i].GetComponent<PieceHandlerOnline> ().isSafe = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Undoes MakeJoint for the first other piece found at the same index; any third piece there
	/// keeps its flags.
	/// </summary>
	public void BreakJoint(GameObject piece)
	{
		for (int i = 0; i < 4; i++) {
			if (pieces [i].GetComponent<PieceHandlerOnline> ().pos == piece.GetComponent<PieceHandlerOnline> ().pos && 
			    piece != pieces [i]) {
				pieces [i].GetComponent<PieceHandlerOnline> ().isJoint = false;
				piece.GetComponent<PieceHandlerOnline> ().isJoint = false;
				piece.GetComponent<PieceHandlerOnline> ().isSafe = false;
				pieces [i].GetComponent<PieceHandlerOnline> ().isSafe = false;
				break;
			}
		}
	}

	/// <summary>
	/// Compares board points, not indices. Returns true when any joint piece of this player sits on
	/// one of go's next path points, from pos+1 to pos+stepsToMove. go's path must reach
	/// pos+stepsToMove, or the lookup runs past its end.
	/// </summary>
	public bool IsThereAJointInMyPath(GameObject go, int stepsToMove)
	{
		for (int i = 0; i < 4; i++) {
			PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
			PieceHandlerOnline gop = go.GetComponent<PieceHandlerOnline> ();
			if (piece.isJoint == true) {
				for (int j = 1; j <= stepsToMove; j++) {
					if (piece.path [piece.pos] == gop.path [gop.pos + j])
						return true;
				}
			}
		}
		return false;
	}

	public GameObject GetJointPiece(GameObject piece)
	{
		for (int i = 0; i < 4; i++) {
			if (pieces [i].GetComponent<PieceHandlerOnline> ().pos == piece.GetComponent<PieceHandlerOnline> ().pos && 
			    piece != pieces [i]) {
				return pieces [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the first piece of this player whose current board point lies within 0.5 units of loc,
	/// sets the repeatTurn pref and tells that piece to handle the hit. Returns false when no piece
	/// is that close.
	/// </summary>
	public bool DestroyPiece(Vector3 loc)
	{
		for (int i = 0; i < 4; i++) {
			PieceHandlerOnline piece = pieces [i].gameObject.GetComponent<PieceHandlerOnline> ();
			if (Vector3.Distance(piece.path [piece.pos], loc) < 0.5f) {
				PlayerPrefs.SetInt ("repeatTurn", 1);
				pieces[i].gameObject.GetComponent<PieceHandlerOnline> ().DestroyPiece (piece.pos);
				// isSafe is read after the piece has handled the hit. Only an unsafe piece sets a
				// GameManager death flag, chosen by the controller's playerTurn (0 sets piece2Die,
				// anything else sets piece1Die), and plays the sound.
				if (!pieces[i].gameObject.GetComponent<PieceHandlerOnline>().isSafe)
				{
					if (GameObject.Find("GameController").GetComponent<GameContollerOnline>().playerTurn == 0)
					{
						GameManager.Instance.piece2Die = true;
					}else
					{
						GameManager.Instance.piece1Die = true;
					}
					StartCoroutine(doing());
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Plays the dismissal sound when sound is on; the three-second wait that follows delays
	/// nothing, since no step comes after it.
	/// </summary>
	public IEnumerator doing()
	{
		if (SettingsManager.settings.sound)
		{
			SoundManager.dismissalAudioSource.Play();
		}
		yield return new WaitForSeconds(3.0f);
	}

	public void setCanGoHome()
	{
		for (int i = 0; i < 4; i++) {
			pieces [i].GetComponent <PieceHandlerOnline>().canGoHome = true;
		}
	}

	/// <summary>
	/// Hands the capture check at point v to the GameController, passing this player's tag.
	/// </summary>
	public bool DestroyApponant(Vector3 v)
	{
		return GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().DesrtroyPiece (v, gameObject.tag);
	}

	private int GetTotalPiecesAtPosition(int pos)
	{
		int ans = 0;
		for (int i = 0; i < 4; i++) {
			PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
			if (piece.pos == pos) {
				ans++;
			}
		}
		return ans;
	}

	/// <summary>
	/// Spreads this player's pieces that share path index pos along x. With two pieces the offsets
	/// from the path point are +0.3 then -0.3; with three, +0.3, 0 and -0.3; with four, +0.6, +0.3,
	/// -0.3 and -0.6, because the zero check skips a centred slot.
	/// </summary>
	public void PlaceMultiplePiecesAtSamePos(int pos)
	{
		int pieceCount = GetTotalPiecesAtPosition (pos);
		if (pieceCount == 3 || pieceCount == 2) {
			float cor = -0.3f;
			for (int i = 0; i < 4; i++) {
				PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
				if (piece.pos == pos) {
					piece.gameObject.transform.localPosition = new Vector3 (piece.path [pos].x - cor, piece.path [pos].y, piece.path [pos].z);
					if (pieceCount == 3)
						cor += 0.3f;
					else {
						cor *= -1;
					}
				}
			}
		} else if (pieceCount == 4) {
			// All four pieces share pos here, so every piece is moved without checking its index.
			float cor = -0.6f;
			for (int i = 0; i < 4; i++) {
				PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
				piece.gameObject.transform.localPosition = new Vector3 (piece.path [pos].x - cor, piece.path [pos].y, piece.path [pos].z);
				cor += 0.3f;
				if (cor == 0)
					cor += 0.3f;
			}
		}
		// A lone piece on a safe square goes to the point cached from piece 0's path for that
		// index, not to its own path point, and GameManager's piecesResetPos is cleared. A safe
		// index other than those eight leaves the piece where it is but still clears the flag.
		if (PieceHandler.IsSafeSquare (pos)) {
			if (pieceCount == 1) {
				if (pos == 1) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos1;

						}
					}
				} else if (pos == 9) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos9;
						}
					}
				} else if (pos == 14) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos14;
						}
					}
				} else if (pos == 22) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos22;
						}
					}
				} else if (pos == 27) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos27;
						}
					}
				} else if (pos == 35) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos35;
						}
					}
				} else if (pos == 40) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos40;
						}
					}
				} else if (pos == 48) {
					for (int i = 0; i < 4; i++) {

						PieceHandlerOnline piece = pieces [i].GetComponent<PieceHandlerOnline> ();
						if (piece.pos == pos) {
							piece.gameObject.transform.localPosition = pos48;
						}
					}
				}
				GameManager.Instance.piecesResetPos = false;
			}
		}
	}
	//GET
	public IEnumerator GetRoutine(string id)
	{
		// An empty id skips the request. Otherwise the routine fetches the user record by id and,
		// on success, rebuilds profile from the response. A network or HTTP error only logs it,
		// and shows it when a feedback text is set, leaving profile unchanged.
		if (id != string.Empty) {
			Debug.Log ("Getting player data");
			string url = PlayerProfile.server + "/api/getuser/" + id;

			UnityEngine.Networking.UnityWebRequest getRequest = UnityEngine.Networking.UnityWebRequest.Get(url);
			yield return getRequest.SendWebRequest();

			if(getRequest.isNetworkError) {
				Debug.Log("Network Error: " + getRequest.error);
				if (feedback != null) {
					feedback.text = "Network Error: Please Check Your Internet Connection"; 
				}
			} else if(getRequest.isHttpError) {
				if (feedback != null) {
					feedback.text = "HTTP Error: " + getRequest.error;
				}
				Debug.Log("HTTP Error: " + getRequest.error);
			}else if(getRequest.isDone) {
				Debug.Log("Request Successful");
				string jsonResult = System.Text.Encoding.UTF8.GetString(getRequest.downloadHandler.data);
				// A body holding a quoted empty array means no record was found.
				if (jsonResult != "\"[]\"") {
					Debug.Log ("Json Not empty");
					// Stripping backslashes, cutting everything before the fields key, and
					// removing the closing bracket and quote, the groups and permissions entries
					// and the key itself leaves a bare object that JsonUtility maps onto Fields.
					jsonResult = jsonResult.Replace ("\\", string.Empty);

					int indx = jsonResult.IndexOf ("\"fields");
					print(jsonResult);
					jsonResult = jsonResult.Replace ("\\", string.Empty).Remove (0, indx).
						Replace ("}]\"", string.Empty).
						Replace (", \"groups\": [], \"user_permissions\": []", string.Empty).
						Replace ("\"fields\": ", string.Empty);

					print(jsonResult);
					Fields jsonR = JsonUtility.FromJson<Fields>(jsonResult);

					profile = new Profile(jsonR.first_name,jsonR.username,jsonR.level, jsonR.totalEarnings, jsonR.coins_count, jsonR.totalTicketValue,jsonR.game_played,jsonR.game_won,jsonR.twoPlayerGames,jsonR.fourPlayerGames);
				
					Debug.Log("Data Recieved: " + profile.name);
				}
				else{
					Debug.Log("PlayerInfo Not Found!!!");
				}
			}
			// Dispose is reached on every path once the request has been sent.
			getRequest.Dispose();
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs every frame. While the allReady pref is 1, it sets the online flags, orients the
		// board for the owning client, hides the Processing object and starts LateCall, which
		// later moves the pref to 2. While the pref holds any other value, each frame starts
		// another allNotReady coroutine.
		roomName = GameManager.Instance.roomName;
		if (PlayerPrefs.GetInt ("allReady")==1) {
			PlayerPrefs.SetInt ("profileInfoControlFlag", 1);
			GameManager.Instance.onlineVOffline = false;
			GameManager.Instance.noOffline = true;
			if (isLocalPlayer) {
				ConfigureChatSystem();
				GameContollerOnline gameContoller = GameObject.Find ("GameController").GetComponent<GameContollerOnline> ();
				gameContoller.SetOrientation(tag);

			}
			GameObject ch = GameObject.Find ("Processing");
			if (ch != null) {
				ch.SetActive (false);
			}
			StartCoroutine (LateCall ());
		} else {
			StartCoroutine (allNotReady ());
		}
	}

	/// <summary>
	/// After 40 seconds, unless Update's ready branch has set noOffline, it counts one more game,
	/// derives a level, saves both and switches the mode pref to 1. It then loads the GamePlay 2
	/// scene with the virtual-player flags set and returns the GameController to the lobby.
	/// </summary>
	IEnumerator allNotReady ()
	{
		yield return new WaitForSeconds (40);
		if (!GameManager.Instance.noOffline) {
			int level = PlayerPrefs.GetInt ("lvl", 0);

			// Below ten games the stored level is kept. From ten games on, each further ten raise
			// it by one, up to 5, so a 24th game gives level 2 and a 63rd gives 5.
			int games = PlayerPrefs.GetInt ("tgames", 0);
			games += 1;
			if (games >= 10) {
				level = 1;
			}
			if (games >= 20) {
				level = 2;
			}
			if (games >= 30) {
				level = 3;
			}
			if (games >= 40) {
				level = 4;
			}
			if (games >= 50) {
				level = 5;
			}
			GameManager.Instance.Level = level;
			GameManager.Instance.totalGames = games;
			PlayerPrefs.SetInt ("lvl", level);
			PlayerPrefs.SetInt ("tgames", games);
			PlayerPrefs.SetInt ("mode", 1);
			// Setting noOffline here makes every other pending allNotReady coroutine skip this
			// block when its wait ends.
			GameManager.Instance.noOffline = true;
			GameManager.Instance.forTimerInOffline = true;	
			PlayerPrefs.SetInt ("profileInfoControlFlag", 0);
			GameManager.Instance.onlineVOffline = true;
			Application.LoadLevel ("GamePlay 2");
			GameManager.Instance.profileOneTimeShow = false;
			GameManager.Instance.vitrualPlayer = true;
			GameManager.Instance.forOnlineInOffline = true;
			GameObject.Find ("GameController").GetComponent<GameContollerOnline> ().ReturnToLobby ();
		}

	}
	/// <summary>
	/// Reads piece 0's path, so pieces[0] must be set and its path must hold at least 49 points.
	/// </summary>
	private void piecesPos()
	{
		pos1 = pieces [0].GetComponent<PieceHandlerOnline> ().path [1];
		pos9 = pieces [0].GetComponent<PieceHandlerOnline> ().path [9];
		pos14 = pieces [0].GetComponent<PieceHandlerOnline> ().path [14];
		pos22 = pieces [0].GetComponent<PieceHandlerOnline> ().path [22];
		pos27 = pieces [0].GetComponent<PieceHandlerOnline> ().path [27];
		pos35 = pieces [0].GetComponent<PieceHandlerOnline> ().path [35];
		pos40 = pieces [0].GetComponent<PieceHandlerOnline> ().path [40];
		pos48 = pieces [0].GetComponent<PieceHandlerOnline> ().path [48];
	}
	private void UNetVersion()
	{
	}
}
