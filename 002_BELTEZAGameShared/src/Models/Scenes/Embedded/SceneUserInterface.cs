/*
 * Embedded scene that draws a generated user interface and streams it to RenderCallback. Setup
 * replaces the composite control with one generated from a UserInterface and applies per-control
 * visibility. Render draws every control into the interface target and sends that target to the
 * callback, and does nothing until both the control and the callback are set.
 */
using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
	public class SceneUserInterface : SceneEmbedded, ISceneUserInterface
	{
		private ICompositeControl CompositeControl { get; set; }

		public override Camera Camera { get; } = new Camera();

		public bool IsSealed => true;
		
		public override IMessageSpanBuilder MessageSpanBuilder { get; }

		public override IUserInterfaceController UserInterfaceController { get; }

		public SceneUserInterface()
		{
			// Uses the composer's singletons, unlike BaseScene, which creates new instances for
			// itself.
			MessageSpanBuilder = GameAgent.Composer.GetSingleton<IMessageSpanBuilder>();
			UserInterfaceController = GameAgent.Composer.GetSingleton<IUserInterfaceController>();
		}

		public override void Render()
		{
			if (CompositeControl == null || RenderCallback == null)
				return;

			base.Render();

			GameAgent.Graphics.SetRenderTarget(RenderTarget.UserInterface);
			

			// Any exception from a control's Render is discarded, and End runs in every case, so
			// every Begin is matched.
			try
			{
				GameAgent.Graphics.Begin(samplerStateIsPointClamp: true);
				GameAgent.Graphics.Clear(Color.TransparentBlack);

				if (CompositeControl != null && CompositeControl.Controls != null)
				{
					for (Int32 cDx = 0; cDx < CompositeControl.Controls.Count; cDx++)
					{
						CompositeControl.Controls[cDx].Render(null);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				GameAgent.Graphics.End(); 
			}

			GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
			GameAgent.Graphics.SendRenderTargetStreamToCallback(RenderTarget.UserInterface, RenderCallback);
		}

		public void Setup(UserInterface userInterface, Boolean[] controlVisibility)
		{
			CompositeControl?.Dispose();
			Control.ResetDesignerPalette();
			CompositeControl = userInterface.Generate();
			// Flags are applied by index up to the shorter of the two lengths. Extra controls keep
			// their generated visibility, and extra flags are ignored.
			for (Int32 cDx = 0; cDx < CompositeControl.Controls.Count && cDx < controlVisibility.Length; cDx++)
			{
				CompositeControl.Controls[cDx].IsVisible = controlVisibility[cDx];
			}
		}
	}
}
