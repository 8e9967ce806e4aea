/*
 * Interface for menu commands, each exposing an initialize and an execute step.
 */
using UnityEngine;

public interface MenuAction {
    void initialize();
    void execute();
}
