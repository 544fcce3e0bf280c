using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Receiver : MonoBehaviour
{
    public Collider entered;

    void OnTriggerEnter(Collider other)
    {
        entered = other;
    }
}

public class Tests
{
    StringWriter output = new StringWriter();

    public Tests()
    {
        Console.SetOut(output);
    }

    [Fact]
    public void TriggerForwardPassesTheEntryToItsParentOrToItsTarget()
    {
        var parent = new GameObject("Parent").AddComponent<Receiver>();
        var child = new GameObject("Child");
        child.transform.parent = parent.transform;
        child.AddComponent<TriggerForward>();
        var other = child.AddComponent<Collider>();
        child.SendMessage("OnTriggerEnter", other);
        Assert.Same(other, parent.entered);

        var target = new GameObject("Target").AddComponent<Receiver>();
        var given = new GameObject("Given");
        given.transform.parent = parent.transform;
        given.SetActive(false);
        given.AddComponent<TriggerForward>().target = target.gameObject;
        given.SetActive(true);
        given.SendMessage("OnTriggerEnter", other);
        Assert.Same(other, target.entered);
    }

    [Fact]
    public void ShareTextSendsTheStoreLinkAndDescription()
    {
        var share = new GameObject("Share").AddComponent<ShareAppScript>();
        share.GameName = "Brawl";
        share.BundleID = "com.example.brawl";
        share.Description = "Fight!";
        share.shareText();
        Assert.Contains("startActivity: setAction android.content.Intent.ACTION_SEND; setType text/plain; "
            + "putExtra android.content.Intent.EXTRA_SUBJECT = Brawl; "
            + "putExtra android.content.Intent.EXTRA_TEXT = https://play.google.com/store/apps/details?id=com.example.brawl\tFight!", output.ToString());
    }
}
