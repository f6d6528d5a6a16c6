namespace LuXr.Plugins.echo {
    // Test plugin: its Name shows the last command handed to it, or "faded"; Enter makes it
    // return true, which asks LuXr to hide.
    public class echo : Plugin {
        public override bool Handle(string cmd, bool enter) {
            setMetaInfo(cmd, "", "");
            return enter;
        }

        public override void Fade() {
            base.Fade();
            setMetaInfo("faded", "", "");
        }
    }
}
