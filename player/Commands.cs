/*
 * Runs text commands against the live UI. Run splits a line into a command, a name and the rest,
 * then sends it to Click, Type or Screen. Click and Type answer an empty string on success or an
 * error line ending in a newline, while Screen answers a listing. Click and Type find their target
 * through Find, which takes the first shown object of that name from EngineLoop.Objects. Screen
 * walks the same list, and Shown decides visibility the same way for all three.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    // The screen and touches of the host: click NAME, type NAME TEXT, screen.
    public static class Commands
    {
        public static string Run(string line)
        {
            // The split keeps at most three parts, so TEXT keeps its spaces: "type chat hi there"
            // gives "type", "chat" and "hi there". A blank line trims to "" and splits to a single
            // empty part, which the "" case answers with nothing.
            string[] parts = line.Trim().Split(' ', 3);
            switch (parts[0])
            {
                case "click":
                    // The length check comes first, so Click never gets a missing name. On failure
                    // Rest echoes everything after the command, so "click" alone gives "no active
                    // object " and a newline.
                    return parts.Length > 1 && Click(parts[1]) ? string.Empty : "no active object " + Rest(parts) + "\n";
                case "type":
                    // A type command with a name but no text sets the field to an empty string.
                    return parts.Length > 1 && Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty) ? string.Empty : "no active input field " + Rest(parts) + "\n";
                case "screen":
                    return Screen();
                case "":
                    return string.Empty;
                default:
                    return "commands: click NAME, type NAME TEXT, screen, quit\n";
            }
        }

        public static GameObject Find(string name)
        {
            // Unity's null check also skips destroyed objects. With duplicate names the first
            // shown one in list order wins, and hidden ones of that name are passed over.
            return EngineLoop.Objects.FirstOrDefault(o => o != null && o.name == name && Shown(o));
        }

        // Active, and not under a disabled canvas (which draws nothing and takes no touches).
        public static bool Shown(GameObject target)
        {
            // The search starts at the object itself and includes inactive parents, so one
            // disabled Canvas anywhere up the chain hides it.
            return target.activeInHierarchy && !target.GetComponentsInParent<Canvas>(true).Any(c => !c.enabled);
        }

        public static bool Click(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                return false;
            }
            // One shared event goes through the handlers in the order of a real tap: enter, down,
            // up, click, exit. Only the target's own components get it, not its parents'.
            var pointer = new PointerEventData(EventSystem.current);
            foreach (var handler in target.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(pointer);
            }
            foreach (var handler in target.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(pointer);
            }
            foreach (var handler in target.GetComponents<IPointerUpHandler>())
            {
                handler.OnPointerUp(pointer);
            }
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(pointer);
            }
            foreach (var handler in target.GetComponents<IPointerExitHandler>())
            {
                handler.OnPointerExit(pointer);
            }
            Button button = target.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable)
            {
                button.onClick.Invoke();
            }
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable)
            {
                // In a group a click only turns the toggle on, because the group keeps one on;
                // outside a group it flips.
                toggle.isOn = toggle.group != null || !toggle.isOn;
            }
            // The result is true once the object is found, even if no handler or control reacted.
            return true;
        }

        public static bool Type(string name, string text)
        {
            GameObject target = Find(name);
            InputField field = target != null ? target.GetComponent<InputField>() : null;
            if (field == null)
            {
                return false;
            }
            field.text = text;
            // onEndEdit runs with the new text, as if the user had just finished typing.
            field.onEndEdit.Invoke(text);
            return true;
        }

        public static string Screen()
        {
            var screen = new StringBuilder();
            foreach (GameObject shown in EngineLoop.Objects.Where(o => o != null && Shown(o)).ToList())
            {
                foreach (Text label in shown.GetComponents<Text>())
                {
                    if (label.enabled && !string.IsNullOrEmpty(label.text))
                    {
                        // Each enabled, non-empty Text gives one line, "name: text". The label's
                        // own newlines become spaces, so every label stays on one line.
                        screen.Append(shown.name).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
                    }
                }
            }
            return screen.ToString();
        }

        private static string Rest(string[] parts)
        {
            return string.Join(" ", parts.Skip(1));
        }
    }
}
