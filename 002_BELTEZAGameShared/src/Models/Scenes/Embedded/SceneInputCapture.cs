/*
 * Embedded 320 by 240 window titled "Press Key" that waits for a keyboard key. Start builds a
 * bold, double-sized copy of the embedded font. Render centres the title on black and copies it to
 * the screen. Update polls input and, when keys are reported, records one in CapturedKey and calls
 * InputResult. Destroy disposes the font resource created by Start, so Start must run first.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
	public class SceneInputCapture : SceneEmbedded, ISceneInputCapture
	{
		private Rectangle2D resolution = new Rectangle2D(0, 0, 320, 240);

		///<summary>
		/// The captured keyboard keycode, being the first key pressed while the input capture scene is updated.
		///</summary>
		public Int32? CapturedKey { get; private set; }
		
		public Action InputResult { get; set; }
		
		public override Camera Camera { get; } = new Camera();
		
		public String Device { get; set; } = IInputAgent.KeyboardSource;

		public bool IsSealed => true;

		private Font Font { get; set; }

		private FontResource FontResource { get; set; }

		public override IMessageSpanBuilder MessageSpanBuilder => null;

		public override Rectangle2D? Resolution => resolution;

		public override Boolean ShowWindow => true;

		public override String WindowTitle => "Press Key";

		public override IUserInterfaceController UserInterfaceController => null;

		public override void Destroy()
		{
			base.Destroy();
			FontResource.Dispose();
		}
		
		public override void Render()
		{
			base.Render();

			GameAgent.Graphics.SetRenderTarget(RenderTarget.UserInterface);
			GameAgent.Graphics.Begin(samplerStateIsPointClamp: false);
			GameAgent.Graphics.Clear(Color.Black);
			Rectangle2D size = GameAgent.Graphics.MeasureString(WindowTitle, FontResource);
			// Centering uses integer halves of the spare space: text measuring 100 by 20 is drawn
			// at ((320-100)/2, (240-20)/2) = (110, 110).
			GameAgent.Graphics.DrawString(FontResource, WindowTitle, Font, new Point2D((this.resolution.Width - size.Width) / 2, (this.resolution.Height - size.Height) / 2));
			GameAgent.Graphics.End();

			GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
			GameAgent.Graphics.Begin(samplerStateIsPointClamp: false);
			GameAgent.Graphics.RenderTargetToScreen(RenderTarget.UserInterface);
			GameAgent.Graphics.End();
		}

		public void ResetInputCapture()
		{
			CapturedKey = null;
		}

		public override void Start()
		{
			base.Start();

			Font = GameAgent.Resources.EmbeddedFont.Duplicate<Font>();
			Font.IsBold = true;
			Font.Size *= 2;
			Font.UseDropShadow = false;
			FontResource = Font.GetFontResource();
		}

		public override void Update(TimeSpan interval, TimeSpan total)
		{
			base.Update(interval, total);
			// Only the keyboard source is polled; any other Device value captures nothing.
			if (this.Device == IInputAgent.KeyboardSource)
			{
				GameAgent.Input.Update();
				IReadOnlyList<Int32> keyInputs = GameAgent.Input.PressedKeyboardKeys;
				if (keyInputs.Count > 0)
				{
					// This runs on every update where PressedKeyboardKeys is not empty. It
					// overwrites CapturedKey with the first entry and invokes InputResult each
					// time.
					this.CapturedKey = keyInputs[0];
					this.InputResult?.Invoke();
				}
			}
		}
	}
}
