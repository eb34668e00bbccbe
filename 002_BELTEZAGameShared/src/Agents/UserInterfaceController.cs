using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Transitions;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// Keeps a scene's user interfaces in registration order, the last one being the active one
    /// that takes the input, and the scene's user pictures.
    /// </summary>
    public class UserInterfaceController : IUserInterfaceController
    {
        #region Fields

        private readonly Dictionary<IUserInterface, Action> closingUserInterfaces = new Dictionary<IUserInterface, Action>();
        private readonly List<IUserInterface> registeredUserInterfaces = new List<IUserInterface>();
        private readonly Dictionary<int, UserPicture> staticUserPictures = new Dictionary<int, UserPicture>();
        private readonly Dictionary<int, UserPicture> userPictures = new Dictionary<int, UserPicture>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// <para>Gets whether a registered user interface blocks gameplay input.</para>
        /// </summary>
        public bool IsBlockingInput => registeredUserInterfaces.Any(i => i.IsBlockingInput);

        /// <summary>
        /// <para>Gets whether a registered user interface pauses gameplay.</para>
        /// </summary>
        public bool IsGameplayPaused => registeredUserInterfaces.Any(i => i.IsGameplayPaused);

        /// <summary>
        /// <para>Gets whether a registered menu hides the scene.</para>
        /// </summary>
        public bool IsSceneRenderingIgnored => registeredUserInterfaces.OfType<IMenuInstance>().Any(i => i.IsSceneRenderingIgnored);

        /// <summary>
        /// <para>Gets whether the controller is sealed; it never is.</para>
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// <para>Gets the registered user interfaces in registration order; the last is the active one.</para>
        /// </summary>
        public IReadOnlyList<IUserInterface> RegisteredUserInterfaces => registeredUserInterfaces;

        /// <summary>
        /// <para>Gets the pictures that stay when the scene changes.</para>
        /// </summary>
        public IReadOnlyDictionary<int, UserPicture> StaticUserPictures => staticUserPictures;

        /// <summary>
        /// <para>Gets the scene's other pictures.</para>
        /// </summary>
        public IReadOnlyDictionary<int, UserPicture> UserPictures => userPictures;

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Disposes and drops every user interface at once.</para>
        /// </summary>
        public void Clear()
        {
            foreach (var userInterface in registeredUserInterfaces)
            {
                userInterface.Dispose();
            }

            registeredUserInterfaces.Clear();
            closingUserInterfaces.Clear();
        }

        /// <summary>
        /// <para>Draws the pictures of the scene layer in key order with their position, size, angle, opacity and colour, then the user interfaces in registration order, the active one last, then the pictures of the user interface layer in key order.</para>
        /// </summary>
        public void Render()
        {
            RenderPictures(false);

            for (var i = 0; i < registeredUserInterfaces.Count; i++)
            {
                registeredUserInterfaces[i].Render();
            }

            RenderPictures(true);
        }

        /// <summary>
        /// <para>Adds the user interface on top and starts its enter transition.</para>
        /// </summary>
        public void Register(IUserInterface userInterface)
        {
            registeredUserInterfaces.Add(userInterface);
            StartTransition(userInterface, userInterface.EnterTransition);
        }

        /// <summary>
        /// <para>Keeps the picture under the key, among the static ones when it is static.</para>
        /// </summary>
        public void RegisterUserPicture(int key, UserPicture userPicture)
        {
            UnregisterUserPicture(key);

            if (userPicture.IsStatic)
                staticUserPictures[key] = userPicture;
            else
                userPictures[key] = userPicture;
        }

        /// <summary>
        /// <para>Takes over the static pictures of the scene left, which stay when the scene changes.</para>
        /// </summary>
        public void ScanForUserPictures()
        {
            var lastController = GameAgent.SceneEngine?.Last?.UserInterfaceController;

            if (lastController == null || lastController == this)
                return;

            foreach (var pair in lastController.StaticUserPictures)
            {
                staticUserPictures[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// <para>Starts the user interface's exit transition; it is removed and disposed, and the completion action runs, in the update that finds the transition finished.</para>
        /// </summary>
        public void Unregister(IUserInterface userInterface, Action completionAction = null)
        {
            if (!closingUserInterfaces.TryAdd(userInterface, completionAction))
                return;

            StartTransition(userInterface, userInterface.ExitTransition);
        }

        /// <summary>
        /// <para>Removes the picture under the key, static or not.</para>
        /// </summary>
        public void UnregisterUserPicture(int key)
        {
            userPictures.Remove(key);
            staticUserPictures.Remove(key);
        }

        /// <summary>
        /// <para>Updates every user interface, removes those whose exit transition has finished, and gives the input to the active one unless it is in a transition.</para>
        /// </summary>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            foreach (var userInterface in registeredUserInterfaces.ToArray())
            {
                userInterface.Update(interval, total);

                if (closingUserInterfaces.TryGetValue(userInterface, out var completionAction))
                {
                    if (userInterface.TransitionEffect?.IsFinished ?? true)
                    {
                        registeredUserInterfaces.Remove(userInterface);
                        closingUserInterfaces.Remove(userInterface);
                        EndTransition(userInterface);
                        userInterface.Dispose();
                        completionAction?.Invoke();
                    }
                }
                else if (userInterface.TransitionEffect?.IsFinished == true)
                {
                    EndTransition(userInterface);
                }
            }

            if (registeredUserInterfaces.Count > 0)
            {
                var activeUserInterface = registeredUserInterfaces[^1];

                if (activeUserInterface.TransitionEffect == null && !closingUserInterfaces.ContainsKey(activeUserInterface))
                    activeUserInterface.UpdateInteractions(interval, total);
            }
        }

        private static void EndTransition(IUserInterface userInterface)
        {
            userInterface.TransitionEffect?.Dispose();
            userInterface.TransitionEffect = null;
        }

        /// <summary>
        /// Draws the pictures of one layer in key order.
        /// </summary>
        private void RenderPictures(bool rendersOnUserInterface)
        {
            foreach (var picture in staticUserPictures.Concat(userPictures).OrderBy(pair => pair.Key).Select(pair => pair.Value).Where(picture => picture.RendersOnUserInterface == rendersOnUserInterface))
            {
                var frame = picture.Image.GenerateSpritePattern().CurrentFrame;
                GameAgent.Graphics.Draw(picture.Texture, frame, new Rectangle2D((int)picture.Position.X, (int)picture.Position.Y, (int)((picture.Width ?? frame.Width) * picture.Scale.X), (int)((picture.Height ?? frame.Height) * picture.Scale.Y)), picture.ColorMask.Multiply(1, 1, 1, picture.Opacity), picture.HueShift, picture.Rotation);
            }
        }

        /// <summary>
        /// Starts the transition at once with a zero-length update; an enter transition that
        /// finishes on it (an instant one) is dropped at once, so the interface shows in this
        /// frame.
        /// </summary>
        private void StartTransition(IUserInterface userInterface, IUserInterfaceTransition transition)
        {
            EndTransition(userInterface);
            userInterface.TransitionEffect = transition;
            transition?.Update(TimeSpan.Zero, TimeSpan.Zero);

            if (transition?.IsFinished == true && !closingUserInterfaces.ContainsKey(userInterface))
                EndTransition(userInterface);
        }

        #endregion Methods
    }
}
