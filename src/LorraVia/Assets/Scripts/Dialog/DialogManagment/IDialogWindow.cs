/*
 * Declares the dialog window driven by an Ink Story: starting and closing the dialog, showing
 * lines from a DialogueAsset string table, choices, speaker sprites, background, name and text.
 */
using System.Collections;
using System.Threading.Tasks;
using Ink.Runtime;
using Solrodex;
using UnityEngine;

namespace LorraVia.Assets.Scripts.Dialog.DialogManagment
{
    public interface IDialogWindow
    {
        string Tag();
        Task StartDialog();
        void Close();
        /// <summary>
        /// Returns an IEnumerator, so it can run as a Unity coroutine rather than a Task.
        /// </summary>
        IEnumerator DisplayLine(Story story, string nextLine, DialogueAsset stringTable);
        string MakeChoice(int id);
        Task LoadSprites(string[] spriteNames);
        GameObject GetSpeakerSpriteObject(int spritePosition);
        void SetSpeakerSprite(string spriteName, int spritePosition);
        void ChangeBackground(string spriteName);
        void SetTextSpeedModifier(float cooldown);
        void SetName(string namePerson);
        void ClearText();
        void SetActive(bool active);
        void SetText(string text);
        void Add(string text);
        Task CleanSprites();
        void Init(System.Action<int> action);
        bool IsStatusAnswer();
        bool IsPlaying();
        bool CanContinueToNextLine();
    }
}
