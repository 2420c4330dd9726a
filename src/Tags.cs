/*
 * Routes dialog line tags to handlers registered in the VContainer builder. CreateTags registers
 * each handler as a singleton plus two keyed name-to-handler maps, "after" and "before", which the
 * container injects into the Tags constructor. InitTags hands every handler the dialog controller
 * and window, and HandleBeforeTags and HandleAfterTags parse each "name: value" tag and await the
 * matching handler in list order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using VContainer;
using VContainer.Unity;

public class Tags
{
    /// <summary>
    /// Tag names are looked up with the default string comparer, so they are case-sensitive; names
    /// missing from a map are skipped silently.
    /// </summary>
    private readonly Dictionary<string, ITag> _afterTagMap;
    private readonly Dictionary<string, ITag> _beforeTagMap;

    public Tags(
        [Key("after")] Dictionary<string, ITag> afterTags,
        [Key("before")] Dictionary<string, ITag> beforeTags)
    {
        _afterTagMap = afterTags;
        _beforeTagMap = beforeTags;
    }

    public static void CreateTags(IContainerBuilder builder)
    {
        builder.Register<SpeakerTag>(Lifetime.Singleton);
        builder.Register<MethodTag>(Lifetime.Singleton);
        builder.Register<CooldownTag>(Lifetime.Singleton);
        builder.Register<SpeakerSpritesTag>(Lifetime.Singleton);
        builder.Register<SpeakerSpriteTag>(Lifetime.Singleton);
        builder.Register<SetPlayerPrefsTag>(Lifetime.Singleton);
        builder.Register<MoveTargetTag>(Lifetime.Singleton);
        builder.Register<EndDialogTag>(Lifetime.Singleton);
        builder.Register<SoundTag>(Lifetime.Singleton);
        builder.Register<MusicTag>(Lifetime.Singleton);
        builder.Register<StopMusicTag>(Lifetime.Singleton);
        builder.Register<DialogWindowTag>(Lifetime.Singleton);

        UnityEngine.Debug.LogWarning("no mini games");
        builder.Register<JumpSpriteTag>(Lifetime.Singleton);
        builder.Register<BackgroundTag>(Lifetime.Singleton);


        // Entries are resolved from the singleton registrations above, so the map holds the same
        // handler instances as any other resolve.
        builder.Register<Dictionary<string, ITag>>(resolver =>
                new Dictionary<string, ITag>
            {
        { "speaker", resolver.Resolve<SpeakerTag>() },
        { "method", resolver.Resolve<MethodTag>() },
        { "cooldown", resolver.Resolve<CooldownTag>() },
        { "allSprites", resolver.Resolve<SpeakerSpritesTag>() },
        { "sprite", resolver.Resolve<SpeakerSpriteTag>() },
        { "playerPrefs", resolver.Resolve<SetPlayerPrefsTag>() },
        { "goto", resolver.Resolve<MoveTargetTag>() },
        { "stop", resolver.Resolve<EndDialogTag>() },
        { "sound", resolver.Resolve<SoundTag>() },

        { "music", resolver.Resolve<MusicTag>() },
        { "stopMusic", resolver.Resolve<StopMusicTag>() },

        { "jump", resolver.Resolve<JumpSpriteTag>() },
        { "background", resolver.Resolve<BackgroundTag>() },
            }, Lifetime.Singleton).Keyed("after");


        // The window tag sits only in this map, so only HandleBeforeTags acts on it, while
        // HandleAfterTags skips it.
        builder.Register<Dictionary<string, ITag>>(resolver =>
                new Dictionary<string, ITag>
            {
               { "window", resolver.Resolve<DialogWindowTag>() },
            }, Lifetime.Singleton).Keyed("before");


        builder.Register<Tags>(Lifetime.Singleton);
    }

    public async Task HandleAfterTags(List<string> tags)
    {
        await HandleTags(tags, _afterTagMap);
    }
    public async Task HandleBeforeTags(List<string> tags)
    {
        await HandleTags(tags, _beforeTagMap);
    }

    /// <summary>
    /// Each tag is split at its first colon only, so "goto: a:b" gives the name "goto" and the
    /// value "a:b", both trimmed. A tag without a colon throws ArgumentException after earlier tags
    /// in the list have already run; handlers are awaited one at a time, so list order is run
    /// order.
    /// </summary>
    public async Task HandleTags(List<string> tags, Dictionary<string, ITag> tagMap)
    {
        if (tags.Count == 0)
            return;

        foreach (var tag in tags)
        {
            var parts = tag.Split(':', 2);
            if (parts.Length != 2)
                throw new ArgumentException("wrong tag format");

            var tagName = parts[0].Trim();
            var tagValue = parts[1].Trim();

            if (tagMap.TryGetValue(tagName, out var handler))
            {
                await handler.Calling(tagValue);
            }
        }
    }

    /// <summary>
    /// Walks both maps, so every handler in either map gets the same controller and window.
    /// </summary>
    public void InitTags(DialogController dialogController, IDialogWindow dialogWindow) { 
        foreach (var handler in _afterTagMap.Values)
        {
            handler.Init(dialogController, dialogWindow);
        }

        foreach (var handler in _beforeTagMap.Values)
        {
            handler.Init(dialogController, dialogWindow);
        }
    }
}
