using Lantaro.MyChild;

namespace Partner.Live2D
{
	public static class Live2DUtil
	{
		// Get the file name for an expression from the mood
		public static string ExpressionEnumToExpressionFile(Mood mood)
		{
			string expressionFile = string.Empty;
			// Unmapped moods give an empty string instead of throwing.
			if(Live2DDictionaryMapping.Live2DMoodToFileDictionary.ContainsKey(mood))
			{
				expressionFile = Live2DDictionaryMapping.Live2DMoodToFileDictionary[mood];
			}

			return expressionFile;
		}
	}
}
