/*
 * Raises the static OnTargetChanged event with the raw tag value, doing nothing with no
 * subscriber; being static, subscribers hear tags from every instance.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class MoveTargetTag : TagBase
{
    public delegate void StringEvent(string message);
    public static event StringEvent OnTargetChanged;
    public override Task Calling(string value)
    {
        if (OnTargetChanged != null)
        {
            OnTargetChanged(value);
        }

        return Task.CompletedTask;
    }
}
