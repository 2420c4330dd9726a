/*
 * Stores a PlayerPrefs string from a "key,value" tag; parts are not trimmed, text after a second
 * comma is dropped, and fewer than two parts throws ArgumentException.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SetPlayerPrefsTag : TagBase
{
    public override Task Calling(string value)
    {
        var valueData = value.Split(',');

        if (valueData.Length < 2)
        {
            throw new System.ArgumentException("no tag content");
        }

        PlayerPrefs.SetString(valueData[0], valueData[1]);
        return Task.CompletedTask;
    }
}
