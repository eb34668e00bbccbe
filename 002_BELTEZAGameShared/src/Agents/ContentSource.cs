namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A source of manageable binary content.
	/// </summary>
	public enum ContentSource
	{
		/// <summary>
		/// Load additional content from disk.
		/// </summary>
		Disk = 0,

		/// <summary>
		/// Load additional content from another (pre-registered) package or content pipeline.
		/// </summary>
		Content
	}
}
