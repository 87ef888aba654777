/*
 * Sends a Facebook app request inviting friends, then logs whether the player cancelled it.
 */
using Facebook.Unity;
using UnityEngine;

public static class BF
{
    public static void InviteFB()
    {
        FB.AppRequest("Come and fight me!", "Invite friends", OnInviteResult);
    }

    static void OnInviteResult(IAppRequestResult result)
    {
        Debug.Log(result.Cancelled ? "Invite cancelled" : "Invite sent");
    }
}
