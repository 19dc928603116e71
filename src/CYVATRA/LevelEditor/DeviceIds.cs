/*
 * Serializable wrapper that holds a list of device id strings.
 */
using System;
using System.Collections.Generic;

namespace CYVATRA.LevelEditor {
    [Serializable]
    public class DeviceIds {
        public List<string> deviceIds = new List<string>();
    }
}
