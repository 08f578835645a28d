/*
 * Inspector handler exposing a single "Load Scenes" command that applies the chosen load mode to
 * the listed scenes.
 */
using PRIBEVAN.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class SceneCommand : AbstractCommandHandler
  {
    #region Private Members
    [SerializeField]
    private SceneCommandLoadMode _mode;
    [Scene]
    [SerializeField]
    private List<string> _scenes;
    #endregion
    #region Public Members
    public SceneCommand() { }
    #endregion
    protected override Dictionary<string, ICommand> CreateCommandList()
    {
      var _commands = base.CreateCommandList();
      // The list and mode are passed as they stand when the table is built; an empty list does
      // nothing.
      _commands.Add("Load Scenes", new LoadScenes(_scenes, _mode));
      return _commands;
    }

  }
}
