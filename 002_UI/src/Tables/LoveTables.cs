// Rows of the love tables; TableManager reads some of them, but no code reads a column of them.
using System;

[Serializable]
public class LoveTaskData
{
}

[Serializable]
public class LoveWorkTalkData
{
}

[Serializable]
public class LoveLevelData
{
}

[Serializable]
public class LoveItemData
{
}

[Serializable]
public class LoveNoteData
{
}

[Serializable]
public class LoveNoteTalkData
{
}
