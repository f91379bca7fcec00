// Stand-in for Unity's Input System package: the asset, maps, actions and PlayerInput the game's
// scripts call, on the keyboard that Host presses. It is not the package.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        internal static readonly List<InputActionAsset> loaded = new List<InputActionAsset>();
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        // Reads the package's .inputactions JSON: maps, actions, key bindings and 2DVector composites.
        public static InputActionAsset FromJson(string json)
        {
            InputActionAsset asset = CreateInstance<InputActionAsset>();
            JsonElement root = JsonDocument.Parse(json).RootElement;
            asset.name = root.GetProperty("name").GetString();
            foreach (JsonElement mapJson in root.GetProperty("maps").EnumerateArray())
            {
                InputActionMap map = new InputActionMap { name = mapJson.GetProperty("name").GetString() };
                foreach (JsonElement action in mapJson.GetProperty("actions").EnumerateArray())
                    map.actions.Add(new InputAction { name = action.GetProperty("name").GetString(), map = map });
                foreach (JsonElement binding in mapJson.GetProperty("bindings").EnumerateArray())
                    if (!binding.GetProperty("isComposite").GetBoolean())
                        map.FindAction(binding.GetProperty("action").GetString()).bindings.Add((
                            binding.GetProperty("isPartOfComposite").GetBoolean() ? binding.GetProperty("name").GetString() : "",
                            binding.GetProperty("path").GetString().Replace("<Keyboard>/", "")));
                asset.maps.Add(map);
            }
            loaded.Add(asset);
            return asset;
        }

        /// <summary>
        /// Matches the exact name only, whereas Unity also accepts an id and ignores case.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId) => maps.Find(map => map.name == nameOrId);

        public InputAction FindAction(string actionNameOrId) => maps.Select(map => map.FindAction(actionNameOrId)).FirstOrDefault(action => action != null);

        // A key going down starts each bound action of an enabled map; PlayerInput hears of it.
        internal static void KeyDown(string key)
        {
            foreach (InputActionAsset asset in loaded.ToArray())
                foreach (InputAction action in asset.maps.Where(map => map.enabled).SelectMany(map => map.actions).ToArray())
                    if (action.bindings.Any(binding => binding.key == key))
                    {
                        action.Start();
                        // The message goes with no InputValue argument, whereas Unity's
                        // PlayerInput passes one in SendMessages mode.
                        foreach (PlayerInput input in Host.Live<PlayerInput>().Where(input => input.actions == asset))
                            input.gameObject.SendMessage("On" + action.name.Replace(" ", ""));
                    }
        }
    }

    public class InputActionMap
    {
        internal string name;
        internal readonly List<InputAction> actions = new List<InputAction>();

        internal bool enabled { get; private set; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public InputAction FindAction(string nameOrId) => actions.Find(action => action.name == nameOrId);
    }

    public class InputAction
    {
        internal string name;
        internal InputActionMap map;
        internal readonly List<(string part, string key)> bindings = new List<(string part, string key)>();

        /// <summary>
        /// This is empty here, whereas Unity's context carries the action, its phase and its value.
        /// </summary>
        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> started;

        internal void Start() => started?.Invoke(new CallbackContext());

        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 value = Vector2.zero;
            if (map.enabled)
                foreach ((string part, string key) in bindings.Where(binding => Host.held.Contains(binding.key)))
                {
                    value.x += part == "right" ? 1 : part == "left" ? -1 : 0;
                    value.y += part == "up" ? 1 : part == "down" ? -1 : 0;
                }
            // Any type but Vector2 fails this cast, whereas Unity reads a value of the requested
            // type.
            return (TValue)(object)value;
        }
    }

    public class PlayerInput : Component
    {
        public InputActionAsset actions;
    }
}
