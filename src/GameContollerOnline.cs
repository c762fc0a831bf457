using UnityEngine;

public class GameContollerOnline : MonoBehaviour
{
    public int playerTurn;

    public void AddPlayer(GameObject player) { }
    public void SetOrientation(string tag) { }
    public void ChangeTurn() { }
    public void ChangeTurn(int turn) { }
    public void Play(int num, int num1) { }
    public void ResetTimer(TimerType type) { }
    public void StartTimer() { }
    public bool DesrtroyPiece(Vector3 v, string tag) { return false; }
    public GameObject GetPartner(int id) { return null; }
    public void FinishGame(int winnerId) { }
    public void OnPlayerLeftTheGame(int id) { }
    public void ShowChatMessage(int id, string msg) { }
    public void receiveRoomName(string name) { }
    public void receiveVoiceOnOff(int flag) { }
    public void OpenProfileInfo(int id) { }
    public void ReturnToLobby() { }
}
