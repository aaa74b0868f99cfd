// Stand-in assembly marker: the stand-ins for outside code live in the folders beside this file.
