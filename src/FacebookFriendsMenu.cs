using UnityEngine;

/// <summary>
/// The Facebook friends menu; GameManager only holds a reference to it.
/// </summary>
public class FacebookFriendsMenu : MonoBehaviour
{
}
